/*
 * Audio item members plus a slug and a CategoryId that may be null.
 */
using Xamarin.Forms.Internals;
using Common.Interfaces.Models;
using System;

namespace Common.Interfaces.ViewModels.Podcast
{
    [Preserve(AllMembers = true)]
    public interface IPodcastItemViewModel : IAudioItemModel
    {
        Guid? CategoryId { get; set; }

        string Slug { get; set; }
    }
}
