/*
 * Tracks whether one content item is a favorite and exposes that state for binding. Given a
 * non-empty item ID, the constructor resolves the favorites service, subscribes to two
 * messaging-center messages and starts loading the state. The result of the load is not read here:
 * IsFavorite and IsFavoriteChangeInProgress change only in the "FavoritesChanged" handler.
 * FavoriteCommand toggles the state through the service. Dispose removes both subscriptions, and
 * the finalizer calls it too.
 */
using System;
using System.Threading.Tasks;
using Common.Enumerators.User;
using Common.Interfaces.Models;
using WeldeLor.Interfaces.Services;
using WeldeLor.Models.Messages;
using WeldeLor.Services;
using ReactiveUI;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace WeldeLor.ViewModels.General
{
    public class FavoriteHandlingViewModel : ReactiveObject, IReactiveViewModel, IDisposable
	{
        private readonly IFavoritesService favoritesService;

        private IAsyncCommand favoriteCommand;
        /// <summary>
        /// Created on first access and then reused, so bindings always get the same command
        /// instance.
        /// </summary>
        public IAsyncCommand FavoriteCommand => favoriteCommand ?? (favoriteCommand = new AsyncCommand(FavoriteAsync));

        private bool canMarkAsFavorite;
        public bool CanMarkAsFavorite
        {
            get => this.canMarkAsFavorite;
            set => this.RaiseAndSetIfChanged(ref this.canMarkAsFavorite, value);
        }

        private bool isFavorite = false;
        public bool IsFavorite
        {
            get => this.isFavorite;
            set => this.RaiseAndSetIfChanged(ref this.isFavorite, value);
        }

        /// <summary>
        /// Starts true, so the item reads as "changing" until a matching message arrives. With no
        /// usable ID, no handler is registered and the value stays true.
        /// </summary>
        private bool isFavoriteChangeInProgress = true;
        public bool IsFavoriteChangeInProgress
        {
            get => this.isFavoriteChangeInProgress;
            set => this.RaiseAndSetIfChanged(ref this.isFavoriteChangeInProgress, value);
        }

        private readonly EContentType contentType;
        private readonly Guid itemId = Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="FavoriteHandlingViewModel"/> class.
        /// </summary>
        /// <param name="contentType">Content Type.</param>
        /// <param name="itemId">Item ID.</param>
        public FavoriteHandlingViewModel(EContentType contentType, Guid? itemId)
		{
            this.contentType = contentType;

            // A null or Guid.Empty ID leaves favoritesService null. InitializeFavoriteStateAsync
            // and FavoriteAsync then return at once, and the instance never reacts to messages.
            if (itemId.HasValue && itemId != Guid.Empty)
            {
                this.itemId = itemId.Value;
                this.favoritesService = ViewModelLocator.ResolveService<IFavoritesService>();

                MessagingCenter.Subscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged", (sender, message) =>
                {
                    // Only messages for this exact content type and item update the state. A
                    // message for the same item under another content type is ignored.
                    if (contentType == message.ContentType &&
                        itemId == message.ItemId)
                    {
                        IsFavorite = message.IsFavorite;
                        IsFavoriteChangeInProgress = message.IsFavoriteChangeInProgress;
                    }
                });

                // Unlike the handler above, this one has no item filter, so every subscribed
                // instance takes the new value.
                MessagingCenter.Subscribe<FavoritesService, FavoritesCanMarkAsFavoriteChangedMessage>(this, "FavoritesCanMarkAsFavoriteChanged", (sender, message) =>
                {
                    this.CanMarkAsFavorite = message.CanMarkAsFavorite;
                });

                // Started without being awaited, so the constructor returns before the favorite
                // state has loaded.
                InitializeFavoriteStateAsync().ConfigureAwait(false);
            }
        }

        ~FavoriteHandlingViewModel() => Dispose();

        /// <summary>
        /// Initializes the favorite state of the item.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task InitializeFavoriteStateAsync()
        {
            if (favoritesService == null) { return; }

            // Set before the request so the favorite control reflects whether the service is
            // enabled even while the state is still loading.
            this.CanMarkAsFavorite = this.favoritesService.IsEnabled;

            await this.favoritesService.GetFavoriteStateAsync(contentType, itemId);
        }

        public async Task FavoriteAsync()
        {
            if (this.favoritesService == null) { return; }

            await this.favoritesService.ToggleFavoriteStateAsync(contentType, itemId, "");
        }

        /// <summary>
        /// Unsubscribes by this instance and message name, so the messaging center stops calling
        /// back into this object.
        /// </summary>
        public void Dispose()
        {
            MessagingCenter.Unsubscribe<FavoritesService, FavoritesChangedMessage>(this, "FavoritesChanged");
            MessagingCenter.Unsubscribe<FavoritesService, FavoritesCanMarkAsFavoriteChangedMessage>(this, "FavoritesCanMarkAsFavoriteChanged");
        }
	}
}
