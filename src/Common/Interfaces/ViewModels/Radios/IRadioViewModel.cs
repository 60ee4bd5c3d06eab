/*
 * Radio view model with a Guid id, name, slug, description, five image URL strings, an integer
 * Order and an IsActive flag that may be null.
 */
using Xamarin.Forms.Internals;
using System;

namespace Common.Interfaces.ViewModels.Radios
{
    [Preserve(AllMembers = true)]
    public interface IRadioViewModel
    {
        Guid Id { get; set; }

        string Name { get; set; }

        string Slug { get; set; }

        string Description { get; set; }

        string CoverUrl { get; set; }

        string LogoUrl { get; set; }

        string BackgroundUrl { get; set; }

        string BannerUrl { get; set; }

        string PlayIconUrl { get; set; }

        bool? IsActive { get; set; }

        int Order { get; set; }
    }
}
