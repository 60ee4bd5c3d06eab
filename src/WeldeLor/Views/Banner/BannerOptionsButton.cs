using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Views.Banner
{
    /// <summary>
    /// Small "more" button in a banner's top-right corner; its Command opens the banner's options
    /// menu (OpenOptionsMenuCommand of the banner's view model).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BannerOptionsButton : Button
    {
        public BannerOptionsButton()
        {
            HorizontalOptions = LayoutOptions.End;
            VerticalOptions = LayoutOptions.Start;
            BackgroundColor = Color.Transparent;
            SetDynamicResource(FontFamilyProperty, "FontIcons");
            SetDynamicResource(TextProperty, "More");
        }
    }
}
