/*
 * Drives a four-step onboarding walkthrough. The constructor builds the step list, gives each step
 * its own WalkthroughItemPage bound to that step's model, and the view follows SelectedIndex.
 * NextCommand advances the index one step per press; a press on the last step pops the walkthrough
 * off the navigation stack and then asks the authorization service whether a user is logged in.
 * SkipCommand leaves through the shared back-button helper instead. The authorization service must
 * be resolvable at construction, or the constructor throws.
 */
using Common.Helpers;
using Common.Models.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.Models.OnBoarding;
using WeldeLor.Views.Authentication;
using WeldeLor.Views.OnBoarding;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static Common.Constants.Language;
using System.Linq;

namespace WeldeLor.ViewModels.OnBoarding
{
    [Preserve(AllMembers = true)]
    public class OnBoardingAnimationViewModel : ReactiveViewModelBase
    {
        private readonly IAuthorizationService authorizationService;

        private ObservableCollection<OnBoardingItemModel> boardings;
        public ObservableCollection<OnBoardingItemModel> Boardings
        {
            get => boardings;
            private set => this.RaiseAndSetIfChanged(ref boardings, value);
        }

        /// <summary>
        /// Starts with the localized Next text. No code in this class changes it or the skip flag,
        /// so a bound view keeps these starting values unless they are set from outside.
        /// </summary>
        private string nextButtonText = Current.DialogNext;
        public string NextButtonText
        {
            get => nextButtonText;
            set => this.RaiseAndSetIfChanged(ref nextButtonText, value);
        }

        private bool isSkipButtonVisible = true;
        public bool IsSkipButtonVisible
        {
            get => isSkipButtonVisible;
            set => this.RaiseAndSetIfChanged(ref isSkipButtonVisible, value);
        }

        private int selectedIndex;
        public int SelectedIndex
        {
            get => selectedIndex;
            set => this.RaiseAndSetIfChanged(ref selectedIndex, value);
        }

        public AsyncCommand SkipCommand { get; set; }
        public AsyncCommand NextCommand { get; set; }

        public OnBoardingAnimationViewModel()
        {
            // Throws ArgumentNullException when the locator returns null, so later navigation
            // never meets a missing service.
            authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>() ?? throw new ArgumentNullException(nameof(authorizationService));

            SkipCommand = new AsyncCommand(SkipAsync);
            NextCommand = new AsyncCommand(NextAsync);

            Boardings = new ObservableCollection<OnBoardingItemModel>
            {
                new OnBoardingItemModel
                {
                    ImagePath = "OnBoardingWelcome.svg",
                    Header = Current.OnBoardingWelcomeTitle,
                    Content = Current.OnBoardingWelcomeContent,
                    RotatorView = new WalkthroughItemPage()
                },
                new OnBoardingItemModel
                {
                    ImagePath = "OnBoardingLogin.svg",
                    Header = Current.OnBoardingLoginTitle,
                    Content = Current.OnBoardingLoginContent,
                    RotatorView = new WalkthroughItemPage()
                },
                new OnBoardingItemModel
                {
                    ImagePath = "OnBoardingPodcast.svg",
                    Header = Current.OnBoardingPodcastTitle,
                    Content = Current.OnBoardingPodcastContent,
                    RotatorView = new WalkthroughItemPage()
                },
                new OnBoardingItemModel
                {
                    ImagePath = "OnBoardingLetsStart.svg",
                    Header = Current.OnBoardingLetsStartTitle,
                    Content = Current.OnBoardingLetsStartContent,
                    RotatorView = new WalkthroughItemPage()
                }
            };

            // Each step page binds to its own model, so its image, header and content show that
            // step's data.
            foreach (var item in Boardings)
                item.RotatorView.BindingContext = item;
        }

        private async Task MoveToNextPageAsync()
        {
            // On UWP the walkthrough needs more than one page on the stack before it pops;
            // elsewhere one page is enough. With fewer pages, Next on the last step does nothing.
            if (Device.RuntimePlatform == Device.UWP && Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
            {
                await OpenLoginPage();
            }
            else if (Device.RuntimePlatform != Device.UWP && Application.Current.MainPage.Navigation.NavigationStack.Count > 0)
            {
                await OpenLoginPage();
            }
        }

        private async Task OpenLoginPage()
        {
            // Pops first, so the walkthrough is gone before the login check runs.
            await Application.Current.MainPage.Navigation.PopAsync();

            await authorizationService.IsLoggedInAsync();
        }

        /// <summary>
        /// Returns true only when the index is already on the last step; otherwise it moves one
        /// step forward and returns false. With four steps, a press at index 2 moves to 3 and
        /// returns false, and the next press at 3 (3 &gt;= 3) returns true.
        /// </summary>
        private bool ValidateAndUpdateSelectedIndex(int itemCount)
        {
            if (SelectedIndex >= itemCount - 1)
            {
                return true;
            }

            SelectedIndex++;
            return false;
        }

        private async Task SkipAsync()
            => await NavigationHelper.BackButtonClickedAsync(this);

        private async Task NextAsync()
        {
            if (ValidateAndUpdateSelectedIndex(Boardings.Count))
            {
                await MoveToNextPageAsync();
            }
        }
    }
}
