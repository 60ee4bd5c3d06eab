/*
 * Artist view model with a Guid id, slug, name, description and a MediaId that may be null.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.ViewModels.General
{
    [Preserve(AllMembers = true)]
    public interface IArtistViewModel
    {
        Guid Id { get; set; }

        string Slug { get; set; }

        Guid? MediaId { get; set; }

        string Name { get; set; }

        string Description { get; set; }
    }
}
