/*
 * Holds the state of a promotion registration popup form: first name, last name, email and a
 * rules-accepted flag, each raising change notifications for binding. RegisterClick checks the
 * form and then hands the registration itself to the PromotionPost that was set from outside.
 * PromotionRulesCommand opens the rules page in a browser. Clear resets every field so the same
 * popup can be reused.
 */
using System;
using System.Threading.Tasks;
using Common.Models.General;
using Microsoft.AppCenter.Crashes;
using WeldeLor.Constants;
using ReactiveUI;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.Marketing
{
    [Preserve(AllMembers = true)]
    public class PromotionRegistrationPopupViewModel : ReactiveViewModelBase
    {
        private string firstName = string.Empty;
        public string FirstName
        {
            get => firstName;
            set => this.RaiseAndSetIfChanged(ref firstName, value);
        }

        private string lastName = string.Empty;
        public string LastName
        {
            get => lastName;
            set => this.RaiseAndSetIfChanged(ref lastName, value);
        }

        private string emailAddress = string.Empty;
        public string EmailAddress
        {
            get => emailAddress;
            set => this.RaiseAndSetIfChanged(ref emailAddress, value);
        }

        private bool isPromotionRulesAccepted;
        public bool IsPromotionRulesAccepted
        {
            get => isPromotionRulesAccepted;
            set => this.RaiseAndSetIfChanged(ref isPromotionRulesAccepted, value);
        }

        /// <summary>
        /// The promotion post whose "I want to play" opened the popup; the registration is sent for it.
        /// </summary>
        public General.PostContentViewModel PromotionPost { get; set; }

        public Command PromotionRulesCommand { get; set; }

        public PromotionRegistrationPopupViewModel()
        {
            // The command is created once here; the auto-property raises no change notification,
            // so a view bound to it would not see a later replacement.
            PromotionRulesCommand = new Command(PromotionRulesClicked);
        }

        /// <summary>
        /// Resetting through the properties rather than the fields makes a bound view see each
        /// reset.
        /// </summary>
        public void Clear()
        {
            FirstName = string.Empty;
            LastName = string.Empty;
            EmailAddress = string.Empty;
            IsPromotionRulesAccepted = false;
        }

        public async Task RegisterClick()
        {
            // IsNullOrEmpty treats whitespace as filled, so a first name of a single space passes.
            // If any check fails, or no promotion post is set, the method returns without doing
            // anything.
            if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(EmailAddress) && IsPromotionRulesAccepted)
            {
                // The actual registration is delegated to the promotion post that opened the popup.
                if (PromotionPost != null)
                    await PromotionPost.RegisterClickAsync();
            }
        }

        /// <summary>
        /// It is async void because Command takes a synchronous action. The catch keeps a browser
        /// failure from escaping the async void method and reports it with the class and method
        /// names as properties.
        /// </summary>
        private async void PromotionRulesClicked()
        {
            try
            {
                await Browser.OpenAsync(ConstantsSystem.promotionRulesUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                var properties = new System.Collections.Generic.Dictionary<string, string>
                    {
                        { $"{nameof(PromotionRegistrationPopupViewModel)}", $"{nameof(PromotionRulesClicked)}" }
                    };

                Crashes.TrackError(ex, properties: properties);
            }
        }
    }
}
