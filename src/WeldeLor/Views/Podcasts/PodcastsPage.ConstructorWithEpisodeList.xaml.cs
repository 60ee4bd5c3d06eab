using WeldeLor.Common.Extensions;
using WeldeLor.Common.ViewModels.Podcast;
using WeldeLor.ViewModels.Podcast;
using ReactiveUI;
using ReactiveUI.XamForms;
using System;
using System.Collections.Generic;
using Syncfusion.SfRotator.XForms;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using WeldeLor.Common.Models;
using WeldeLor.Common.ViewModels.Media.Video;
using WeldeLor.Common.Views.Episodes;
using WeldeLor.Controls;
using WeldeLor.Services.LoaderViews;
using WeldeLor.Services.MediaControl;
using Sharpnado.TaskLoaderView;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Grid = Xamarin.Forms.Grid;

namespace WeldeLor.Views.Podcasts
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PodcastsPage : ReactiveContentView<PodcastPageViewModel>
    {
        private IDisposable _categoryDisposable;
        

        public PodcastsPage()
        {
            InitializeComponent();
            ViewModel = ServiceLocator.Instance.Resolve<PodcastPageViewModel>();
            EpisodeListView.SelectionChanged += EpisodeListView_OnSelectionChanged;

            this.WhenActivated(disposable =>
            {
                this.Bind(ViewModel, viewModel => viewModel.ListViewLoader.IsRunning, view => view.EpisodesLoader.IsRunning)
                    .DisposeWith(disposable);

                this.OneWayBind(ViewModel, viewModel => viewModel.EpisodeViewModels, view =>
                        view.EpisodeListView.ItemsSource)
                    .DisposeWith(disposable);

                this.WhenAnyValue(x => x.ViewModel.EpisodeViewModels.Count, x => x.ViewModel.ListViewLoader.IsRunning,
                        (count, isRunning) => count != 0 && !isRunning)
                    .BindTo(this, v => v.EpisodesScrollView.IsVisible)
                    .DisposeWith(disposable);

                this.WhenAnyValue(x => x.ViewModel.EpisodeViewModels.Count, x => x.ViewModel.ListViewLoader.IsRunning,
                        (count, isRunning) => count == 0 && !isRunning)
                    .BindTo(this, v => v.NoEpisodesLabel.IsVisible)
                    .DisposeWith(disposable);

                this.BindValue(ViewModel, viewModel => viewModel.ListeningEnabled, view => view.ListeningSwitch.IsToggled)
                    .DisposeWith(disposable);

                this.BindValue(ViewModel, viewModel => viewModel.TotallPlayedMinutes, view => view.ListeningTimeLabel.Text, minutes => $"{minutes} {AppResources.TotalListeningTimeLabelEnd}")
                    .DisposeWith(disposable);
            });
        }

        private void OnContentViewDisappearing(object sender, EventArgs e)
        {
#if AppStore
            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                AdmobBannerViewHelper.SubscribeToAdmobEvents<AdmobBannerView>("AppStoreAdsDisappear");
            }
#endif
            DependencyService.Get<IMediaService>().HideNotificationControl();
            if (EpisodeTappedEpisodeVm is { } episodeVm)
            {
                if (MediaAndDownloadManager.Instance.OfflineCollection.ContainsKey(episodeVm.Media))
                {
                    DependencyService.Get<IMediaService>().ShowNotificationControl();
                }
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is PodcastPageViewModel vm)
            {
                PopulateCategories(CategoryComboBox, vm.PodcastCategories);

                _categoryDisposable?.Dispose();
                _categoryDisposable = vm.WhenAnyValue(x => x.SelectedCategory)
                    .WhereNotNull()
                    .Select(category => (category.Media, category.Name))
                    .BindTo(this, view => view.CategoryComboBox.SelectedValue);
            }
        }

        private async void EpisodeListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (EpisodeListView?.SelectedItem is EpisodeMediaViewModel episode && ViewModel != null)
                {
                    var selectedPosition = e.CurrentSelection.First();

                    var page = new EpisodeDetailsPage(episode, selectedPosition,
                        async bottomSheetDragged =>
                            await EpisodeListView.ScrollToAsync(
                                EpisodeListView.FindId(episode.Description), ScrollToPosition.MakeVisible, true));

                    episode.MediaEnded = async _ =>
                        await ViewModel.SelectNextAndStartPlaying(OpenEpisodeInFullScreen);

                    if (ViewModel.ListeningEnabled)
                    {
                        episode.StartListeningAction = async listPosition =>
                            await ViewModel.AddToLastListenedAndCalculateListeningMinutes(listPosition, 5);
                    }

                    // To open bottom sheet fullscreen
                    async void OpenEpisodeInFullScreen(EpisodeMediaViewModel episodeViewModel, int position)
                    {
                        if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                        {
#if AppStore
                            AdmobBannerViewHelper.SubscribeToAdmobEvents<AdmobBannerView>("AppStoreAdsAppear");
                            await Task.Delay(6000);
#endif
                            var nextPage = new EpisodeDetailsPage(episodeViewModel, position,
                                async bottomSheetDragged =>
                                    await EpisodeListView.ScrollToAsync(
                                        EpisodeListView.FindId(episodeViewModel.Description), ScrollToPosition.MakeVisible, true));
                            _ = Navigation.PushBottomSheetAsync(nextPage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                //ignore if this for some reason causes errors we don't want them to crash the app.
                Console.WriteLine(ex);
            }
            finally
            {
                if (((Grid) Parent).RowDefinitions[2].Height != GridLength.Auto)
                {
                    Application.Current.Resources["MiniPlayerFrameBottomMargin"] = (double) 90;
                    Application.Current.Resources["BottomSheetContentMargin"] = (double) 70;
                    ((Grid) Parent).RowDefinitions[2].Height = 80;
                }
            }
        }

        private void OnContentViewAppearing(object sender, EventArgs e)
        {
            if (((Grid) Parent).RowDefinitions[2].Height == GridLength.Auto)
            {
                Application.Current.Resources["MiniPlayerFrameBottomMargin"] = (double)50;
                Application.Current.Resources["BottomSheetContentMargin"] = (double)40;
                ((Grid)Parent).RowDefinitions[2].Height = 60;
            }
        }

        private void OnContentViewLoaded(object sender, EventArgs e)
        {
#if AppStore
            if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
            {
                AdmobBannerViewHelper.SubscribeToAdmobEvents<PodcastsPageScrollView>("AppStoreAdsAppear");
            }
#endif
        }

        private void ComboBox_OnSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                var categoryCatalog = ViewModel?.PodcastCategories?
                    .FirstOrDefault(category => Equals((category.Media, category.Name), CategoryComboBox.SelectedValue));
                if (categoryCatalog != null &&
                    ViewModel != null)
                {
                    ViewModel.SelectedCategory = categoryCatalog;
                }
            }
            catch (Exception exception)
            {
                //ignore if this for some reason causes errors we don't want them to crash the app.
                Console.WriteLine(exception);
            }
        }

        private void PopulateCategories(SfComboBox comboBox, IEnumerable<PodcastCategoryViewModel>? collection)
        {
            comboBox.DataSource = collection
                .Select(category => (category.Media, category.Name))
                .ToList();
        }
    }
}
