/*
 * Builds the spinner shown while more favorite episodes load, bound so it runs and shows only
 * while favoritePodcastEpisodes reports IsBusy.
 */
namespace WeldeLor.Views.Favorites {
public partial class FavoritesPodcastPage : global::ReactiveUI.XamForms.ReactiveContentView<global::WeldeLor.ViewModels.Favorites.FavoritesPodcastPageViewModel> {
    
    private object LoadMoreIndicatorTemplate ()
    {
        var indicator = new global::Syncfusion.ListView.XForms.LoadMoreIndicator ();
        // Both IsRunning and IsVisible follow the same IsBusy value, so the spinner stops and
        // hides together.
        indicator.SetBinding (global::Xamarin.Forms.ActivityIndicator.IsRunningProperty, new global::Xamarin.Forms.Binding ("IsBusy", source: favoritePodcastEpisodes));
        indicator.SetBinding (global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding ("IsBusy", source: favoritePodcastEpisodes));
        // The page's own resources win over application-wide ones; if neither defines
        // PrimaryDarkColor, the indicator keeps its default color.
        if (Resources.TryGetValue ("PrimaryDarkColor", out var primaryDarkColor)
            || (global::Xamarin.Forms.Application.Current != null
                && global::Xamarin.Forms.Application.Current.Resources.TryGetValue ("PrimaryDarkColor", out primaryDarkColor)))
            indicator.Color = (global::Xamarin.Forms.Color)primaryDarkColor;
        // Centers the spinner vertically within its row.
        indicator.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
        return indicator;
    }
}
}
