/*
 * Audio item members plus a size held as text, a nullable length and a nullable DateTimeOffset
 * date.
 */
using Xamarin.Forms.Internals;
using Common.Interfaces.Models;
using System;

namespace Common.Interfaces.ViewModels.Podcast
{
    [Preserve(AllMembers = true)]
    public interface IPodcastItemAudioViewModel : IAudioItemModel
    {
        string Size { get; set; }

        TimeSpan? Length { get; set; }

        DateTimeOffset? Date { get; set; }
    }
}
