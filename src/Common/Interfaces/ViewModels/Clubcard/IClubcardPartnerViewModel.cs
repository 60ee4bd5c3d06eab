/*
 * Clubcard partner view model that exposes a name and a media string.
 */
using Xamarin.Forms.Internals;

namespace Common.Interfaces.ViewModels.Clubcard
{
    [Preserve(AllMembers = true)]
    public interface IClubcardPartnerViewModel
    {
        string Name { get; set; }

        string Media { get; set; }
    }
}
