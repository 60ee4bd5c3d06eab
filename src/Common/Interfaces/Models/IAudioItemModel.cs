/*
 * Audio item contract of a Guid id and four strings, extended by the podcast and audio view-model
 * interfaces; Preserve keeps every member through linking.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.Models
{
    [Preserve(AllMembers = true)]
    public interface IAudioItemModel
    {
        public Guid ItemId { get; set; }

        public string Media { get; set; }

        public string Name { get; set; }

        public string Artist { get; set; }

        public string Audio { get; set; }
    }
}
