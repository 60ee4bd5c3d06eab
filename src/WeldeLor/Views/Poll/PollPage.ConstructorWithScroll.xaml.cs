/*
 * A poll view that connects a task loader view to its view model's loader and, while active,
 * scrolls the answers grid to its last row whenever a new result holds more active answers than
 * the previous one.
 */
using System.Linq;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Common.ViewModels.Poll;
using WeldeLor.ViewModels.Favorites;
using ReactiveUI;
using ReactiveUI.XamForms;
using Sharpnado.TaskLoaderView;
using System;
using Syncfusion.ListView.XForms;

namespace WeldeLor.Views.Poll
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PollPage : ReactiveContentView<PollPageViewModel>
    {
        /// <summary>
        /// The answers of the most recent result, kept so the next result can be compared against
        /// it.
        /// </summary>
        ActiveAnswerContainer lastAnswers;
        
        public PollPage()
        {
            // WhenActivated only registers a callback here, and the bindings run later, on
            // activation.
            AddUnwhiteLines();
            InitializeComponent();
            BindLayout();
        }

        void BindLayout()
        {
            taskLoaderView.SetBinding(TaskLoaderView.TaskLoaderNotifierProperty, "Loader");
        }
        
        void AddUnwhiteLines()
        {
            this.WhenActivated(_ =>
            {
                this.WhenAnyValue(it => it.ViewModel)
                    .Select(it => it?.Loader?.RefreshCommand)
                    .BindTo(taskLoaderView, it => it.RefreshCommand);
                
                this.WhenAnyValue(it => it.ViewModel)
                    .Select(it => it?.Loader?.ShowRefresher)
                    .BindTo(taskLoaderView, it => it.ShowRefresher);

                // Unlike the two bindings above, this one also reacts when Loader itself is
                // replaced on the same view model.
                this.WhenAnyValue(it => it.ViewModel.Loader)
                    .Select(it => it?.ReloadCommand)
                    .BindTo(taskLoaderView, it => it.ReloadCommand);

                this.WhenAnyValue(it => it.ViewModel.Loader.Result)
                    .Select(it => it?.ActiveAnswers)
                    .Subscribe(it =>
                    {
                        // lastAnswers is replaced before the early return, so the next comparison
                        // always uses the newest result.
                        var (parentList, childList) = (lastAnswers,
                            new ActiveAnswerContainer(it));
                        lastAnswers = childList;

                        if (it == parentList?.ActiveAnswers)
                            return;
                        
                        var activeAswersCount = it?.Count();
                        // A lifted comparison with null is false, so the first result never
                        // scrolls. With 3 answers before and 5 now, the grid scrolls to row index
                        // 4.
                        if (activeAswersCount > parentList?.ActiveAnswers.Count)
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                (pollAnswers.LayoutManager as GridLayout)?
                                    .ScrollToRowIndex(activeAswersCount.Value - 1, false);
                            });
                    });
            });
        }
    }
}
