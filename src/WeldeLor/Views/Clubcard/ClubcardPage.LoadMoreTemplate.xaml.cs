/*
 * Builds the load-more footer for the special discounts list: a spinner that runs and shows only
 * while specialDiscounts reports IsBusy.
 */
using ReactiveUI.XamForms;
using WeldeLor.ViewModels.Clubcard;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Clubcard
{
    public partial class ClubcardPage : ReactiveContentView<ClubcardPageViewModel>
    {
        private DataTemplate CreateSpecialDiscountsLoadMoreTemplate()
        {
            // The factory runs each time the template is instantiated, so each indicator gets its
            // own bindings.
            return new DataTemplate(() =>
            {
                var loadMoreIndicator = new LoadMoreIndicator();

                loadMoreIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: specialDiscounts));
                // Binding visibility to the same IsBusy hides the indicator once loading stops.
                loadMoreIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: specialDiscounts));
                // Looked up on each instantiation; a missing key throws.
                loadMoreIndicator.Color = (Color)Application.Current.Resources["PrimaryDarkColor"];
                loadMoreIndicator.VerticalOptions = LayoutOptions.Center;

                return loadMoreIndicator;
            });
        }
    }
}
