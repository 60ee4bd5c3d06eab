/*
 * Declares two attributes: one carries an integer order, the other carries no data and serves as a
 * marker.
 */
using System;

namespace Common.Types
{
    public class OrderAttribute : Attribute
    {
        public readonly int Order;

        public OrderAttribute(int order)
        {
            this.Order = order;
        }
    }
}

namespace Common.Types
{
    public class IgnoreAttribute : System.Attribute
    {
        public IgnoreAttribute() { }
    }
}
