/*
 * Message giving whether radiovision is available for the radio with this id.
 */
using System;

namespace WeldeLor.Models.Messages
{
    public class RadiovisionAvailabilityStateResponseMessage
    {
        public Guid RadioId { get; set; }

        public Boolean IsAvailable { get; set; }
    }
}
