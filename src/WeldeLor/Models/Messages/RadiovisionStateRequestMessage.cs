/*
 * Message asking for the radiovision state of the radio with this id.
 */
using System;

namespace WeldeLor.Models.Messages
{
    public class RadiovisionStateRequestMessage
    {
        public Guid RadioId { get; set; }
    }
}
