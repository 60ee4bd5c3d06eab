/*
 * Builds the radios page list item template, which shows each playlist item's name above a smaller
 * media line.
 */
using Common.ViewModels.Playlist;
using WeldeLor.Extensions;
using WeldeLor.ViewModels.Radios;
using ReactiveUI.XamForms;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios
{
    public partial class RadiosPage : ReactiveContentView<RadiosPageViewModel>
    {
        /// <summary>
        /// Each read of this property builds a new DataTemplate, and its factory runs for each item
        /// view it creates, so every item gets its own labels.
        /// </summary>
        private DataTemplate RadioItemTemplate => new DataTemplate(() =>
        {
            var nameLabel = new Label();
            // The binding path is a property name, resolved against whatever binding context the
            // item view receives.
            nameLabel.SetBinding(Label.TextProperty, nameof(PlaylistItemViewModel.Name));

            var mediaLabel = new Label { FontSize = 12 };
            mediaLabel.SetBinding(Label.TextProperty, nameof(PlaylistItemViewModel.Media));

            return new StackLayout
            {
                Children = { nameLabel, mediaLabel }
            };
        });
    }
}
