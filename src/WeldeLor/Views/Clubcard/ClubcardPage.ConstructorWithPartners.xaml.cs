/*
 * Connects the club card view to ClubcardPageViewModel by binding view-model properties to named
 * XAML controls, so that the partner chosen in cardView drives the card image, title, address text
 * and discount popup.
 */
using WeldeLor.ViewModels.Clubcard;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Clubcard;

[XamlCompilation(XamlCompilationOptions.Compile),
 FFImageLoading.Preserve(AllMembers = true)]
public partial class ClubcardPage : ReactiveUI.XamForms.ReactiveContentView<ClubcardPageViewModel>
{
    public ClubcardPage()
    {
        // Must run before the bindings, because the named controls they target are created here.
        this.InitializeComponent();

        this.Bind(this.ViewModel, x => x.Partners,               x => x.cardView.ItemsSource);
        this.Bind(this.ViewModel, x => x.Media,                  x => x.backgroundImage.SvgImage);
        this.Bind(this.ViewModel, x => x.Name,                   x => x.pageTitleLabel.Text);
        this.Bind(this.ViewModel, x => x.AboutContent,           x => x.pageDescriptionLabel.Text);
        this.Bind(this.ViewModel, x => x.SelectedPartner.DiscountByLevel, x => x.discountPopup.BindingContext);
        this.Bind(this.ViewModel, x => x.SelectedPartner,        x => x.cardView.SelectedItem);
        this.Bind(this.ViewModel, x => x.SelectedPartner.Media,  x => x.cardBackgroundImage.SvgImage);
        this.Bind(this.ViewModel, x => x.SelectedPartner.Name,   x => x.cardPageTitleLabel.Text);
        // One-way only: the label shows the address but never writes changes back to the view
        // model.
        this.OneWayBind(this.ViewModel, x => x.SelectedPartner.AddressContent, x => x.cardPageDescriptionLabel.Text);
    }
}
