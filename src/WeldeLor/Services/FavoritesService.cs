/*
 * Keeps an in-memory cache of which content items are favorites and which have a server request
 * pending, both keyed by content type and item id. It relays every change as a MessagingCenter
 * "FavoritesChanged" message so views can update. Toggle and remove calls read the cached state,
 * mark the key as in progress, call the favorites REST service, and then store the resulting state
 * and clear the in-progress mark in a finally block. Bulk state queries and the paged list loaders
 * refresh the cache from server responses. Login and logout events switch IsEnabled and broadcast
 * whether items can be marked as favorite.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Constants;
using Common.Enumerators.User;
using Common.Interfaces.Models;
using Common.Models.Requests;
using Common.ViewModels.General;
using Common.ViewModels.Podcast;
using Common.ViewModels.Playlist;
using Common.ViewModels.Radios;
using ReactiveUI;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.Models.Messages;
using WeldeLor.ViewModels;
using Xamarin.Forms;

namespace WeldeLor.Services
{
    public class FavoritesService : ReactiveObject, IReactiveViewModel, IDisposable, IFavoritesService
    {
        private readonly IAuthorizationService authorizationService;
        private readonly IFavoritesRESTService favoritesRESTService;

        /// <summary>
        /// Set to true only by Dispose; nothing in this class reads it.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        private bool isEnabled;
        /// <summary>
        /// True only while the user is logged in. It gates toggle and remove, and the server query
        /// in GetFavoriteStateAsync, but not the paged loaders.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            private set => this.RaiseAndSetIfChanged(ref isEnabled, value);
        }

        /// <summary>
        /// Only true values are stored, because UpdateIsFavoriteStatus removes the key for a false
        /// state. A missing key therefore reads as "not a favorite" through GetValueOrDefault.
        /// </summary>
        private ConcurrentDictionary<(EContentType contentType, Guid itemId), bool> isFavoriteByContentTypeAndItemId = new ConcurrentDictionary<(EContentType contentType, Guid itemId), bool>();
        public ConcurrentDictionary<(EContentType contentType, Guid itemId), bool> IsFavoriteByContentTypeAndItemId
        {
            get => isFavoriteByContentTypeAndItemId;
            private set => this.RaiseAndSetIfChanged(ref isFavoriteByContentTypeAndItemId, value);
        }

        /// <summary>
        /// A key is present only while a request for that item runs. Toggle and remove check it to
        /// refuse a second request for the same item.
        /// </summary>
        private ConcurrentDictionary<(EContentType contentType, Guid itemId), bool> changeInProgressByContentTypeAndItemId = new ConcurrentDictionary<(EContentType contentType, Guid itemId), bool>();
        public ConcurrentDictionary<(EContentType contentType, Guid itemId), bool> ChangeInProgressByContentTypeAndItemId
        {
            get => changeInProgressByContentTypeAndItemId;
            private set => this.RaiseAndSetIfChanged(ref changeInProgressByContentTypeAndItemId, value);
        }

        /// <summary>
        /// One token source is shared by every REST call and is never recreated. After Dispose
        /// cancels it, every pending and later request receives a cancelled token.
        /// </summary>
        protected readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        public FavoritesService()
        {
        #pragma warning disable CS0618 // Type or member is obsolete
            this.favoritesRESTService = ViewModelLocator.ResolveService<IFavoritesRESTService>();
        #pragma warning restore CS0618 // Type or member is obsolete
        #pragma warning disable CS0618 // Type or member is obsolete
            this.authorizationService = ViewModelLocator.ResolveService<IAuthorizationService>();
        #pragma warning restore CS0618 // Type or member is obsolete

            // Dispose detaches these handlers again so IsEnabled stops following the login state.
            this.authorizationService.OnUserLoggedInAsync += AuthorizationService_OnUserLoggedInAsync;
            this.authorizationService.OnUserLoggedOutAsync += AuthorizationService_OnUserLoggedOutAsync;

            // Blocks on the asynchronous login check, so construction does not finish until that
            // check has completed.
            this.IsEnabled = this.authorizationService.IsLoggedInAsync().GetAwaiter().GetResult();
        }

        ~FavoritesService()
        {
            this.Dispose();
        }

        public async Task ToggleFavoriteStateAsync(EContentType contentType, Guid itemId, string name)
        {
            // Ignores the call when logged out or when a request for the same item is already
            // running, so a repeated tap cannot send two requests.
            if (!this.IsEnabled || this.ChangeInProgressByContentTypeAndItemId.GetValueOrDefault((contentType, itemId)))
            {
                return;
            }

            // A missing key reads as false, so an unknown item is treated as not a favorite and
            // the toggle adds it.
            var isFavorite = this.IsFavoriteByContentTypeAndItemId.GetValueOrDefault((contentType, itemId));

            try
            {
                // Marks the item as in progress while re-sending its current state, so views can
                // show a busy state before the request starts.
                this.UpdateIsFavoriteStatus(nameof(this.RemoveFavoriteAsync), contentType, itemId, isFavorite, true);

                // For example, an item cached as favorite triggers the remove request, and
                // isFavorite becomes false only after that request returns without an exception.
                if (isFavorite)
                {
                    await this.favoritesRESTService.RemoveFromFavoritesAsync(new Common.Models.Requests.FavoritesModifyRequest(contentType, itemId), this.cancellationTokenSource);
                    isFavorite = false;
                }
                else
                {
                    await this.favoritesRESTService.AddToFavoritesAsync(new Common.Models.Requests.FavoritesModifyRequest(contentType, itemId), this.cancellationTokenSource);
                    isFavorite = true;
                }
            }
            catch (Exception e)
            {
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({e.HResult})");
            }
            finally
            {
                // Runs after success or failure, clearing the in-progress mark and storing and
                // broadcasting the final state.
                this.UpdateIsFavoriteStatus(nameof(this.RemoveFavoriteAsync), contentType, itemId, isFavorite, false);
            }
        }

        /// <summary>
        /// Unlike the toggle, this sends a request only when the item is cached as a favorite.
        /// Otherwise no request is made, but the finally block still broadcasts the unchanged state
        /// with in-progress false.
        /// </summary>
        public async Task RemoveFavoriteAsync(EContentType contentType, Guid itemId, string name)
        {
            if (!this.IsEnabled || this.ChangeInProgressByContentTypeAndItemId.GetValueOrDefault((contentType, itemId)))
            {
                return;
            }

            var isFavorite = this.IsFavoriteByContentTypeAndItemId.GetValueOrDefault((contentType, itemId));

            try
            {
                if (isFavorite)
                {
                    this.UpdateIsFavoriteStatus(nameof(this.RemoveFavoriteAsync), contentType, itemId, isFavorite, true);
                    await this.favoritesRESTService.RemoveFromFavoritesAsync(new Common.Models.Requests.FavoritesModifyRequest(contentType, itemId), this.cancellationTokenSource);

                    isFavorite = false;
                }
            }
            catch (Exception e)
            {
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({e.HResult})");
            }
            finally
            {
                this.UpdateIsFavoriteStatus(nameof(this.RemoveFavoriteAsync), contentType, itemId, isFavorite, false);
            }
        }

        /// <summary>
        /// Marks every id as in progress with its cached state, asks the server which of those ids
        /// are favorites, and updates the cache from the answer. The marking happens even when
        /// IsEnabled is false, in which case no query is sent and the finally block just clears the
        /// marks. For example, with ids A and B and a response holding only B, A is removed from
        /// the cache and B is set to true.
        /// </summary>
        public async Task GetFavoriteStateAsync(EContentType contentType, List<Guid> itemIds)
        {
            try
            {
                itemIds?.ForEach(itemId => this.UpdateIsFavoriteStatus(nameof(this.GetFavoriteStateAsync), contentType, itemId, this.IsFavoriteByContentTypeAndItemId.GetValueOrDefault((contentType, itemId)), true));

                if (itemIds != null && this.IsEnabled)
                {
                    // The range starts at 0 and allows int.MaxValue items, so all matching
                    // favorites come back in one response.
                    var response = await this.favoritesRESTService.GetFavoritesAsync(new FavoritesRequest(contentType, itemIds, 0, int.MaxValue), this.cancellationTokenSource);

                    if (response != null)
                    {
                        // Ids sent but absent from the response are no longer favorites and are
                        // dropped from the cache.
                        itemIds?.Where(itemId => !response.Any(r => r.ContentType == contentType && r.ContentId == itemId)).ToList().ForEach(itemId => this.IsFavoriteByContentTypeAndItemId.TryRemove((contentType, itemId), out _));
                        // Entries are keyed by the content type and id carried in each response
                        // item, not by the request arguments.
                        response?.ForEach(favorite => this.IsFavoriteByContentTypeAndItemId[(favorite.ContentType, favorite.ContentId)] = true);
                    }
                }
            }
            catch (Exception e)
            {
                await SnackBarHelper.DisplayErrorSnackBarAsync($"{Language.Current.MessageValidationErrorUnknown} ({e.HResult})");
            }
            finally
            {
                // Broadcasts each id again with its final cached state and in-progress false,
                // after success or failure.
                itemIds?.ForEach(itemId => this.UpdateIsFavoriteStatus(nameof(this.GetFavoriteStateAsync), contentType, itemId, this.IsFavoriteByContentTypeAndItemId.GetValueOrDefault((contentType, itemId)), false));
            }
        }

        /// <summary>
        /// Wraps a single id into a one-element list; a null id does nothing.
        /// </summary>
        public async Task GetFavoriteStateAsync(EContentType contentType, Guid? itemId)
        {
            if (itemId.HasValue)
            {
                await this.GetFavoriteStateAsync(contentType, new List<Guid>() { itemId.Value });
            }
        }

        /// <summary>
        /// When force is true the offset is reset to 0 so the list reloads from the start, for
        /// example from 20 becomes 0. Each returned item is cached as a Channel favorite and
        /// broadcast. Items not returned are left in the cache unchanged.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<RadioViewModel>> LoadFavoriteRadiosAsync(int from, int itemsToLoad, bool force = false)
        {
            from = force ? 0 : from;
            var response = await this.favoritesRESTService.GetFavoriteRadiosItemsAsync(new LazyLoadingRequest(from, itemsToLoad), this.cancellationTokenSource);

            if (response != null)
            {
                foreach (var item in response)
                {
                    // Radios are keyed by Id, while the other loaders use ItemId.
                    this.UpdateIsFavoriteStatus(nameof(this.LoadFavoriteRadiosAsync), EContentType.Channel, item.Id, true);
                }
            }

            return response;
        }

        /// <summary>
        /// Uses the same paging and cache pattern as the radio loader, with the Playlists content
        /// type.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<PlaylistItemViewModel>> LoadFavoritePlaylistsAsync(int from, int itemsToLoad, bool force = false)
        {
            from = force ? 0 : from;
            var response = await this.favoritesRESTService.GetFavoritePlaylistItemsAsync(new LazyLoadingRequest(from, itemsToLoad), this.cancellationTokenSource);

            if (response != null)
            {
                foreach (var item in response)
                {
                    this.UpdateIsFavoriteStatus(nameof(this.LoadFavoritePlaylistsAsync), EContentType.Playlists, item.ItemId, true);
                }
            }

            return response;
        }

        /// <summary>
        /// Uses the same paging and cache pattern, with podcast categories stored under the
        /// Podcasts content type.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<PodcastCategoryViewModel>> LoadFavoritePodcastAlbumsAsync(int from, int itemsToLoad, bool force = false)
        {
            from = force ? 0 : from;
            var response = await this.favoritesRESTService.GetFavoritePodcastCategoriesAsync(new LazyLoadingRequest(from, itemsToLoad), this.cancellationTokenSource);

            if (response != null)
            {
                foreach (var item in response)
                {
                    this.UpdateIsFavoriteStatus(nameof(this.LoadFavoritePodcastAlbumsAsync), EContentType.Podcasts, item.ItemId, true);
                }
            }

            return response;
        }

        /// <summary>
        /// Uses the same paging and cache pattern, with podcast episodes stored under the
        /// PodcastItems content type.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<PodcastItemAudioViewModel>> LoadFavoritePodcastEpisodesAsync(int from, int itemsToLoad, bool force = false)
        {
            from = force ? 0 : from;
            var response = await this.favoritesRESTService.GetFavoritePodcastItemsAsync(new LazyLoadingRequest(from, itemsToLoad), this.cancellationTokenSource);

            if (response != null)
            {
                foreach (var item in response)
                {
                    this.UpdateIsFavoriteStatus(nameof(this.LoadFavoritePodcastEpisodesAsync), EContentType.PodcastItems, item.ItemId, true);
                }
            }

            return response;
        }

        /// <summary>
        /// Uses the same paging and cache pattern, with bookmarked news stored under the News
        /// content type.
        /// </summary>
        public async Task<System.Collections.ObjectModel.ObservableCollection<PostListItemViewModel>> LoadBookmarkedNewsAsync(int from, int itemsToLoad, bool force = false)
        {
            from = force ? 0 : from;
            var response =  await this.favoritesRESTService.GetFavoriteNewsItemsAsync(new LazyLoadingRequest(from, itemsToLoad), this.cancellationTokenSource);
            
            if (response != null)
            {
                foreach (var item in response)
                {
                    this.UpdateIsFavoriteStatus(nameof(this.LoadBookmarkedNewsAsync), EContentType.News, item.ItemId, true);
                }
            }

            return response;
        }

        /// <summary>
        /// Disables favorite changes and tells listeners that marking is no longer possible; the
        /// cached states are left untouched.
        /// </summary>
        private Task AuthorizationService_OnUserLoggedOutAsync()
        {
            this.IsEnabled = false;
            MessagingCenter.Send(this, "FavoritesCanMarkAsFavoriteChanged", new FavoritesCanMarkAsFavoriteChangedMessage() { CanMarkAsFavorite = false });

            return Task.CompletedTask;
        }

        /// <summary>
        /// Re-enables favorite changes and tells listeners that marking is possible again.
        /// </summary>
        private Task AuthorizationService_OnUserLoggedInAsync()
        {
            this.IsEnabled = true;
            MessagingCenter.Send(this, "FavoritesCanMarkAsFavoriteChanged", new FavoritesCanMarkAsFavoriteChangedMessage() { CanMarkAsFavorite = true });

            return Task.CompletedTask;
        }

        /// <summary>
        /// Every cache write goes through this method. isLoading true adds the in-progress key and
        /// false removes it; state true stores the favorite key and false removes it. For example,
        /// (News, id, false, false) removes both keys and sends IsFavorite false with
        /// IsFavoriteChangeInProgress false.
        /// </summary>
        private void UpdateIsFavoriteStatus(string sender, EContentType contentType, Guid itemId, bool state, bool isLoading = false)
        {
            if (!isLoading)
            {
                this.ChangeInProgressByContentTypeAndItemId.TryRemove((contentType, itemId), out _);
            }
            else
            {
                this.ChangeInProgressByContentTypeAndItemId[(contentType, itemId)] = isLoading;
            }

            if (!state)
            {
                this.IsFavoriteByContentTypeAndItemId.TryRemove((contentType, itemId), out _);
            }
            else
            {
                this.IsFavoriteByContentTypeAndItemId[(contentType, itemId)] = state;
            }

            // Sender carries the calling method's name, letting receivers tell which operation
            // produced the change.
            MessagingCenter.Send(this, "FavoritesChanged", new FavoritesChangedMessage() { Sender = sender, ContentType = contentType, ItemId = itemId, IsFavorite = state, IsFavoriteChangeInProgress = isLoading });
        }

        /// <summary>
        /// Cancels the shared token so pending REST calls see cancellation, then detaches the login
        /// and logout handlers.
        /// </summary>
        public virtual void Dispose()
        {
            this.IsDisposed = true;
            this.cancellationTokenSource.Cancel();

            if (this.authorizationService != null)
            {
                this.authorizationService.OnUserLoggedInAsync -= this.AuthorizationService_OnUserLoggedInAsync;
                this.authorizationService.OnUserLoggedOutAsync -= this.AuthorizationService_OnUserLoggedOutAsync;
            }
        }
    }
}
