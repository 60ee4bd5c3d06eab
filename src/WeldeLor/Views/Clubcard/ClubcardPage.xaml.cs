/*
 * Sets up the list templates and loader bindings, then keeps video and music from playing at the
 * same time. When the media element starts buffering or playing, it stops the audio service, and
 * when the audio service reports buffering or playing, it stops the video. MessagingCenter
 * messages open or close the discount and partner bottom sheets, stop audio when a web view is
 * clicked, and scroll and reset the partner list. The finalizer removes all subscriptions.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common.ViewModels.Clubcard;
using MediaManager.Player;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Clubcard;
using ReactiveUI.XamForms;
using Syncfusion.ListView.XForms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace WeldeLor.Views.Clubcard;

[FFImageLoading.Preserve(AllMembers = true)]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ClubcardPage : ReactiveContentView<ClubcardPageViewModel>
{
    /// <summary>
    /// Resolved in the constructor, so OnParentSet can assume it is set.
    /// </summary>
    private IAudioService audioService;

    public ClubcardPage()
    {
        InitializeComponent();

        SetEmptyListViewDataTemplate();
        specialDiscountsRotator.ItemTemplate = CreateSpecialDiscountTemplate();
        specialDiscounts.LoadMoreTemplate = CreateSpecialDiscountsLoadMoreTemplate();
        partners.ItemTemplate = LoadDataTemplate();
        ApplyLoaderBindings(specialDiscounts, partners, cityComboBox, categoryComboBox);

        VideoMediaElement.PropertyChanged += OnVideoMediaElementPropertyChanged;
        audioService = ViewModelLocator.ResolveService<IAudioService>();
        audioService.StateChanged += AudioService_StateChanged;

        // Each subscription is keyed to this page as subscriber. The message strings must match
        // the senders' strings exactly.
        MessagingCenter.Subscribe<object>(this, "ClubcardInitializing", OnClubcardPageInitializing);
        MessagingCenter.Subscribe<object>(this, "WebViewClicked", OnWebViewClicked);
        MessagingCenter.Subscribe<object, ClubcardCardSpecialDiscountViewModel>(this, "ClubcardSelectSpecialDiscount", OpenOrCloseSpecialDiscountBottomSheet);
        MessagingCenter.Subscribe<object, ClubcardPartnerViewModel>(this, "ClubcardSelectPartner", OpenOrClosePartnerBottomSheet);
        MessagingCenter.Subscribe<object>(this, "ClubcardScrollToBottom", OnScrollToBottom);
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        // Removing before adding keeps at most one copy of the handler, however often the parent
        // changes. A detached page (null Parent) stays unsubscribed.
        audioService.StateChanged -= AudioService_StateChanged;
        if (Parent is not null)
            audioService.StateChanged += AudioService_StateChanged;
    }

    ~ClubcardPage()
    {
        // The check covers a constructor that threw before the service was assigned, since the
        // finalizer can still run on such an object.
        if (audioService is not null)
            audioService.StateChanged -= AudioService_StateChanged;

        VideoMediaElement.PropertyChanged -= OnVideoMediaElementPropertyChanged;

        MessagingCenter.Unsubscribe<object>(this, "ClubcardInitializing");
        MessagingCenter.Unsubscribe<object>(this, "WebViewClicked");
        MessagingCenter.Unsubscribe<object, ClubcardCardSpecialDiscountViewModel>(this, "ClubcardSelectSpecialDiscount");
        MessagingCenter.Unsubscribe<object, ClubcardPartnerViewModel>(this, "ClubcardSelectPartner");
        MessagingCenter.Unsubscribe<object>(this, "ClubcardScrollToBottom");
    }

    private void OnClubcardPageInitializing(object sender)
    {
        // Manual mode stops the partner list from loading more items on its own as it scrolls.
        partners.LoadMoreOption = LoadMoreOption.Manual;
    }

    private async void OpenOrCloseSpecialDiscountBottomSheet(object sender, ClubcardCardSpecialDiscountViewModel specialDiscount)
    {
        // A null view model means close. Otherwise the sheet content is scrolled back to the top
        // before opening, so it does not keep the previous item's scroll offset.
        if (specialDiscount is null)
            await specialDiscountBottomSheet.Close();
        else
        {
            await specialDiscountBottomSheetScrollViewer.ScrollToAsync(0, 0, false);
            await specialDiscountBottomSheet.Open();
        }
    }

    private async void OpenOrClosePartnerBottomSheet(object sender, ClubcardPartnerViewModel partner)
    {
        if (partner is null)
            await partnerBottomSheet.Close();
        else
        {
            await partnerBottomSheetScrollViewer.ScrollToAsync(0, 0, false);
            await partnerBottomSheet.Open();
        }
    }

    private async void OnWebViewClicked(object obj)
    {
        await audioService.StopAsync();
    }

    private async void OnVideoMediaElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only changes to CurrentState matter. Other property notifications are ignored.
        if (e.PropertyName == "CurrentState")
        {
            if (VideoMediaElement.CurrentState == MediaElementState.Buffering || VideoMediaElement.CurrentState == MediaElementState.Playing)
                await audioService.StopAsync();
        }
    }

    private async void OnScrollToBottom(object sender)
    {
        // The scroll waits 200 ms. The target is the first item, at the start of the list.
        await Task.Delay(200);

        // If ItemsSource is not an ObservableCollection of partners, collection is null and
        // ScrollTo receives null.
        var collection = partners.ItemsSource as ObservableCollection<ClubcardPartnerViewModel>;
        partners.ScrollTo(collection?.FirstOrDefault(), Syncfusion.ListView.XForms.ScrollToPosition.Start, false);

        // Switches back to manual mode, as the initializing message does.
        partners.LoadMoreOption = LoadMoreOption.Manual;
    }

    private Task AudioService_StateChanged(MediaPlayerState mediaPlayerState)
    {
        // Stop video when music playback starts
        if (mediaPlayerState == MediaPlayerState.Buffering || mediaPlayerState == MediaPlayerState.Playing)
        {
            // Stop is called only while the video is active. Together with the video handler
            // above, this stops whichever one was already running.
            if (VideoMediaElement.CurrentState == MediaElementState.Playing || VideoMediaElement.CurrentState == MediaElementState.Buffering)
                VideoMediaElement.Stop();
        }

        // All the work is synchronous, so a completed task is returned.
        return Task.CompletedTask;
    }
}
