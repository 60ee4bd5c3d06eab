/*
 * Message answering whether radiovision is playing for the radio with this id.
 */
using System;

namespace WeldeLor.Models.Messages
{
    public class RadiovisionStateResponseMessage
    {
        public Guid RadioId { get; set; }

        public Boolean IsRadiovisionPlaying { get; set; }
    }
}
