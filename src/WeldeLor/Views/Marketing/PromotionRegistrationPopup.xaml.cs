/*
 * Code-behind for a popup whose bound view model is resolved from the service locator when it is
 * built. The register button calls that view model's RegisterClick and then closes the popup,
 * while cancel only closes it. Leaving the email field shows an alert when the email validation
 * reports it invalid. The popup is resized whenever its content layout changes size.
 */
using System;
using Common.Constants;
using WeldeLor.Controls;
using WeldeLor.Enumerators.General;
using WeldeLor.Helpers;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Marketing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Marketing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionRegistrationPopup : Xamarin.CommunityToolkit.UI.Views.Popup
    {
        public PromotionRegistrationPopup()
        {
            InitializeComponent();

            BindingContext = ViewModelLocator.ResolveService<PromotionRegistrationPopupViewModel>();
        }

        public void Register_Clicked(object sender, EventArgs e)
        {
            ((PromotionRegistrationPopupViewModel) BindingContext).RegisterClick();
            Dismiss(null);
        }

        public void Cancel_Clicked(object sender, EventArgs e)
        {
            Dismiss(null);
        }

        private void Email_Focused(object sender, FocusEventArgs e)
        {
        }

        private async void Email_Unfocused(object sender, FocusEventArgs e)
        {
            // No alert is shown when the alert delegate is unset, so an invalid email then goes
            // unreported.
            if (DisplayAlertHelper.DisplayAlert != null && EmailValidation.IsNotValid)
            {
                await DisplayAlertHelper.ShowDisplayAlert(Language.Current.MarketingPromotionDialogName, Language.Current.MarketingPromotionErrorEmailAddressInvalid, Language.Current.DialogOK);
            }
        }

        private void ButtonGrid_Tapped(object sender, EventArgs e)
        {
            Email.Unfocus();
        }

        private void ContentStackLayout_SizeChanged(object sender, EventArgs e)
        {
            // On Android the height follows the content layout's current height, while other
            // platforms use a fixed 300 by 320 size.
            if (Device.RuntimePlatform == Device.Android)
            {
                Size = new Size(300, ContentStackLayout.Height);
            }
            else
            {
                Size = new Size(300, 320);
            }
        }
    }
}
