/*
 * Message carrying an audio item's id and its new playback position.
 */
using System;

namespace WeldeLor.Models.Messages
{
    public class AudioPositionChangedMessage
    {
        public Guid ItemId { get; set; }

        public TimeSpan Position { get; set; }
    }
}
