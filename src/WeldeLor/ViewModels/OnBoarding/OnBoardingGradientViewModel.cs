/*
 * Backs a gradient-styled onboarding flow that has a single placeholder step. Setting
 * SelectedIndex runs ValidateSelection, which shows Next and the skip button on earlier steps and
 * OK without skip on the last one. NextCommand advances until the last step and then pops the
 * current page; SkipCommand calls MoveToNextPage.
 */
using Common.Helpers;
using Common.Models.General;
using WeldeLor.Models.OnBoarding;
using ReactiveUI;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static Common.Constants.Language;

namespace WeldeLor.ViewModels.OnBoarding
{
    [Preserve(AllMembers = true)]
    public class OnBoardingGradientViewModel : ReactiveViewModelBase
    {
        private ObservableCollection<OnBoardingItemModel> boardings;
        public ObservableCollection<OnBoardingItemModel> Boardings
        {
            get => boardings;
            private set => this.RaiseAndSetIfChanged(ref boardings, value);
        }

        private string nextButtonText = Current.DialogNext;
        public string NextButtonText
        {
            get => nextButtonText;
            private set => this.RaiseAndSetIfChanged(ref nextButtonText, value);
        }

        private bool isSkipButtonVisible = true;
        public bool IsSkipButtonVisible
        {
            get => isSkipButtonVisible;
            private set => this.RaiseAndSetIfChanged(ref isSkipButtonVisible, value);
        }

        private int selectedIndex;
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                // The notification is raised before ValidateSelection runs, so the button text and
                // skip visibility follow every index change, including changes made from the view.
                this.RaiseAndSetIfChanged(ref selectedIndex, value);
                ValidateSelection();
            }
        }

        public ICommand SkipCommand { get; set; }
        public ICommand NextCommand { get; set; }

        public OnBoardingGradientViewModel()
        {
            Boardings = new ObservableCollection<OnBoardingItemModel>
            {
                new OnBoardingItemModel
                {
                    ImagePath = ".svg",
                    Header = string.Empty,
                    Content = string.Empty
                }
            };

            SkipCommand = new Command(Skip);
            NextCommand = new Command(Next);
        }

        private static void MoveToNextPage()
        {
        }

        /// <summary>
        /// Reads the field but increments through the property so that ValidateSelection runs. With
        /// the single step, index 0 is already the last (0 &gt;= 0), so the first Next press
        /// returns true.
        /// </summary>
        private bool ValidateAndUpdateSelectedIndex()
        {
            if (selectedIndex >= Boardings.Count - 1)
            {
                return true;
            }

            SelectedIndex++;
            return false;
        }

        private void ValidateSelection()
        {
            // With n steps, indices below n - 1 are earlier steps. For example, with three steps,
            // indices 0 and 1 show Next and index 2 shows OK.
            if (SelectedIndex < Boardings.Count - 1)
            {
                IsSkipButtonVisible = true;
                NextButtonText = Current.DialogNext;
            }
            else
            {
                NextButtonText = Current.DialogOK;
                IsSkipButtonVisible = false;
            }
        }

        private void Skip(object obj)
            => MoveToNextPage();

        private void Next(object obj)
        {
            if (ValidateAndUpdateSelectedIndex())
            {
                // PopAsync is started without being awaited, so MoveToNextPage runs before the pop
                // finishes.
                Application.Current.MainPage.Navigation.PopAsync();
                MoveToNextPage();
            }
        }
    }
}
