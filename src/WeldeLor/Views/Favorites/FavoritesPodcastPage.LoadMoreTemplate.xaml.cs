/*
 * Builds the footer for loading more podcasts: a label and a spinner in one grid cell, both bound
 * to the busy flag of podcastAudioList, with styles and colours looked up first in the page's
 * resources and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Favorites
{
	public partial class FavoritesPodcastPage
	{
		#region METHODS

		private Grid CreateLoadMoreTemplate()
		{
			var showMoreLabel = new Controls.FixedFontSizeLabel
			{
				Style = (Style)FindResource("Style.Label.Sub"),
				TextColor = (Color)FindResource("PrimaryColor"),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The text comes from the current language object, so it follows that object's
			// ShowMore value.
			showMoreLabel.SetBinding(Label.TextProperty, new Binding("ShowMore", source: Common.Constants.Language.Current));
			showMoreLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: (IValueConverter)FindResource("inverseBoolConverter"), source: podcastAudioList));

			var loadMoreIndicator = new Syncfusion.ListView.XForms.LoadMoreIndicator
			{
				Color = (Color)FindResource("PrimaryDarkColor"),
				VerticalOptions = Xamarin.Forms.LayoutOptions.Center
			};
			loadMoreIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: podcastAudioList));
			loadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: podcastAudioList));

			// Both children sit in the same cell, so their IsBusy-driven visibility decides which
			// one is seen.
			return new Grid
			{
				Children =
				{
					showMoreLabel,
					loadMoreIndicator
				}
			};
		}

		private object FindResource(string key)
		{
			// A page-level key wins over the application's; otherwise the lookup falls through to
			// the application dictionary.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}

        #endregion
    }
}
