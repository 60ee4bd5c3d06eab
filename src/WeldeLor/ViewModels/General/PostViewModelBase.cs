/*
 * Declares two view models. PostViewModelBase is a remote view model with four notifying label
 * texts and a select command; selecting a post item pushes its content page through an overridable
 * method. RadiovisionHandlingViewModel follows one radio's radiovision state over MessagingCenter.
 * It subscribes to two response messages, then sends a state request, and keeps IsAvailable and
 * IsRadiovision in step with the replies. Dispose removes both subscriptions.
 */
using Common.Helpers;
using Common.ViewModels.General;
using Newtonsoft.Json;
using WeldeLor.Models.General;
using WeldeLor.Models.Messages;
using ReactiveUI;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.ViewModels.General
{
    [Preserve(AllMembers = true)]
    public class PostViewModelBase : RemoteViewModelBase
    {
        #region Private Fields
        private string headerLabelText;
        private string categoryLabelText;
        private string firstRowCategoryLabelText;
        private string secondRowCategoryLabelText;
        #endregion

        #region Public Properties

        public string HeaderLabelText
        {
            get => headerLabelText;
            set => this.RaiseAndSetIfChanged(ref headerLabelText, value);
        }

        public string CategoryLabelText
        {
            get => categoryLabelText;
            set => this.RaiseAndSetIfChanged(ref categoryLabelText, value);
        }

        public string FirstRowCategoryLabelText
        {
            get => firstRowCategoryLabelText;
            set => this.RaiseAndSetIfChanged(ref firstRowCategoryLabelText, value);
        }

        public string SecondRowCategoryLabelText
        {
            get => secondRowCategoryLabelText;
            set => this.RaiseAndSetIfChanged(ref secondRowCategoryLabelText, value);
        }

        public ICommand ItemSelectedCommand { get; set; }

        #endregion

        /// <summary>
        /// A null itemId reaches the base as Guid.Empty.
        /// </summary>
        public PostViewModelBase(Guid? itemId = null) : base(itemId.GetValueOrDefault())
        {
            // The command takes a PostListItemViewModel and routes through ItemSelected to the
            // virtual GetPostAndShow.
            ItemSelectedCommand = new Command<PostListItemViewModel>(ItemSelected);
        }

        private void ItemSelected(PostListItemViewModel selectedItem)
        {
            GetPostAndShow(selectedItem);
        }

        /// <summary>
        /// Subclasses can override this to change what happens on selection; the default pushes a
        /// PostContentViewModel for the item's ItemId.
        /// </summary>
        protected virtual void GetPostAndShow(PostListItemViewModel selectedItem)
        {
            NavigationHelper.PushPage(new PostContentViewModel(selectedItem.ItemId));
        }
    }

    public class RadiovisionHandlingViewModel : ReactiveObject, Common.Interfaces.Models.IReactiveViewModel, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Set only in the constructor. It stays Guid.Empty when no usable id is given, and
        /// Initialize then sends that empty id.
        /// </summary>
        private readonly Guid radioId;
        private bool isAvailable;
        private bool isRadiovision;

        #endregion

        #region Public Properties

        public bool IsAvailable
        {
            get => isAvailable;
            set => this.RaiseAndSetIfChanged(ref isAvailable, value);
        }

        public bool IsRadiovision
        {
            get => isRadiovision;
            set => this.RaiseAndSetIfChanged(ref isRadiovision, value);
        }

        #endregion

        public RadiovisionHandlingViewModel(Guid? radioId)
        {

            // With a null or empty id nothing is subscribed and no request is sent, so both flags
            // stay false.
            if (radioId.HasValue && radioId!= Guid.Empty)
            {
                this.radioId = radioId.Value;
                // A reply for this radio copies its playing state. A reply for another radio
                // clears IsRadiovision only when it reports nothing playing; one reporting
                // playback elsewhere leaves the flag unchanged.
                MessagingCenter.Subscribe(this, "RadiovisionStateResponse", (object _, RadiovisionStateResponseMessage message) =>
                {
                    // Handle only message that correspond with the correct one
                    if (this.radioId == message.RadioId)
                        IsRadiovision = message.IsRadiovisionPlaying;
                    else if (!message.IsRadiovisionPlaying)
                        IsRadiovision = false;
                });

                // Availability replies for other radios are ignored completely.
                MessagingCenter.Subscribe(this, "RadiovisionAvailabilityStateResponse", (object _, RadiovisionAvailabilityStateResponseMessage message) =>
                {
                    // Handle only message that correspond with the correct one
                    if (this.radioId == message.RadioId)
                        IsAvailable = message.IsAvailable;
                });

                // Runs after both Subscribe calls because MessagingCenter.Send delivers
                // synchronously, so a reply sent during the request is already caught.
                Initialize();
            }
        }

        /// <summary>
        /// The finalizer also runs Dispose, which removes the subscriptions.
        /// </summary>
        ~RadiovisionHandlingViewModel()
        {
            Dispose();
        }


        /// <summary>
        /// Can be called again to re-request the current playback state for radioId.
        /// </summary>
        public void Initialize()
        {
            // Ask if playback state has changed
            MessagingCenter.Send<object, RadiovisionStateRequestMessage>(this, "RadiovisionStateRequest", new RadiovisionStateRequestMessage()
            {
                RadioId = radioId,
            });
        }

        /// <summary>
        /// Unsubscribes with the object sender type used when subscribing, for both response
        /// messages.
        /// </summary>
        public void Dispose()
        {
            // Unsubscribe from messaging center
            MessagingCenter.Unsubscribe<object, RadiovisionStateResponseMessage>(this, "RadiovisionStateResponse");
            MessagingCenter.Unsubscribe<object, RadiovisionAvailabilityStateResponseMessage>(this, "RadiovisionAvailabilityStateResponse");
        }
    }
}
