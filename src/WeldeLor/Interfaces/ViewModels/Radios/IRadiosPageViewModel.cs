using Common.ViewModels.Radios;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.ViewModels.Radios
{
    /// <summary>
    /// The channels page as the start page, the navigator and the favourites see it.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IRadiosPageViewModel
    {
        bool IsLoaded { get; set; }

        ObservableCollection<RadioViewModel> RadioItems { get; set; }

        RadioViewModel SelectedRadio { get; set; }

        Guid? LatestMarketingContentId { get; set; }
    }
}
