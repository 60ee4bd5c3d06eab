/*
 * Handles page navigation for view models. Forward pushes and pops go through static delegates
 * that other code assigns. The back-button path works directly on the navigation stack of
 * Application.Current.MainPage and makes sure a StartPage is the root before it pops.
 */
using System;
using System.Threading.Tasks;
using Common.Interfaces.Models;
using Common.Models;
using Common.Utils;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.Helpers
{
    [Preserve(AllMembers = true)]
    public static class NavigationHelper
    {
        public static Action<WeldeLor.Enumerators.General.ENavigationPage> NavigationToPageAction { get; set; }

        /// <summary>
        /// PushPage forwards here, and while this is unassigned a push does nothing.
        /// </summary>
        public static Action<IReactiveViewModel> NavigationPushAction { get; set; }

        public static Action NavigationPopAction { get; set; }

        public static bool NavigationBackAvailable { get; set; }

        public static async Task BackButtonClickedAsync(this IReactiveViewModel viewModel)
        {
            // UWP needs more than one page on the stack before going back and other platforms need
            // at least one; when neither holds, the method returns early and the view model is not
            // disposed.
            if (Device.RuntimePlatform == "UWP" && Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
            {
                await GoBackOrOpenStartPageAsync();
            }
            else if (Device.RuntimePlatform != "UWP" && Application.Current.MainPage.Navigation.NavigationStack.Count > 0)
            {
                await GoBackOrOpenStartPageAsync();
            }
            else
            {
                return;
            }

            viewModel.Dispose();
        }

        private static async Task GoBackOrOpenStartPageAsync()
        {
            // When the root is not a StartPage, a new one with a view model from ViewModelLocator
            // is inserted beneath it and the stack is popped to it, so the final PopAsync runs
            // with StartPage as root.
            if (Application.Current.MainPage.Navigation.NavigationStack[0].GetType() != typeof(WeldeLor.Views.StartPage))
            {
                var firstPage = Application.Current.MainPage.Navigation.NavigationStack[0];

                Application.Current.MainPage.Navigation.InsertPageBefore(new WeldeLor.Views.StartPage()
                {
                    BindingContext = WeldeLor.ViewModels.ViewModelLocator.ResolveService<WeldeLor.ViewModels.StartPageViewModel>(),
                }, firstPage);

                await Application.Current.MainPage.Navigation.PopToRootAsync();
            }

            await Application.Current.MainPage.Navigation.PopAsync();
        }

        public static void PushPage(this IReactiveViewModel viewModel)
        {
            NavigationPushAction?.Invoke(viewModel);
        }

        public static void PopPage(this IReactiveViewModel viewModel)
        {
            NavigationPopAction?.Invoke();
            // Disposal happens even when NavigationPopAction is unassigned.
            viewModel.Dispose();
        }
    }
}
