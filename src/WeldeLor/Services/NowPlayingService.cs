/*
 * Keeps a per-radio cache of now-playing entries fetched from a REST endpoint and pushes them to a
 * single OnNowPlayingChangedAsync subscriber. A thread-pool timer polls every 60 seconds, and
 * player track changes, subscription calls and the app becoming visible pull the next poll forward
 * to one second. radioIdsByPlayingState holds at most two radio ids: key true for the live radio
 * in the player, key false for the radio a caller subscribed to. Each poll merges results into the
 * caches, sends the items of radios other than the live one, then reruns track matching for the
 * live radio so its list lines up with what is heard.
 */
using Common.Models.Requests;
using Common.Utils;
using Common.ViewModels.General;
using Common.ViewModels.Radios;
using WeldeLor.Helpers;
using WeldeLor.Interfaces.Services;
using WeldeLor.Interfaces.Services.REST;
using WeldeLor.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services
{
    [Preserve(AllMembers = true)]
    public class NowPlayingService : Common.Models.General.ReactiveViewModelBase, INowPlayingService
    {
        private readonly IRadioRESTService radioRESTService;
        private readonly IAudioService audioService;
        /// <summary>
        /// Poll interval in milliseconds, one minute; calls to Change(1000, nowPlayingCheckPeriod)
        /// keep this period but move the next tick to one second away.
        /// </summary>
        private const int nowPlayingCheckPeriod = 60000;
        private System.Threading.Timer nowPlayingCheckTimer;
        /// <summary>
        /// 0 while no poll runs and 1 while one does; set and cleared with Interlocked in
        /// NowPlayingCheck_Tick so overlapping timer callbacks skip instead of stacking.
        /// </summary>
        private int lockNowPlayingCheck;
        /// <summary>
        /// Last live media item seen from the player; each poll replays it through
        /// OnTrackChangedAsync so matching reruns against fresh data.
        /// </summary>
        private MediaItemViewModel mediaItem;

        public Func<IList<NowPlayingViewModel>, Task> OnNowPlayingChangedAsync { get; set; }

        /// <summary>
        /// Both the artist and the title similarity must reach this ratio for a cached entry to
        /// count as the track the player reports.
        /// </summary>
        private double minimumSimilarityPercentageToMatchAudio = 0.8;
        /// <summary>
        /// Key true maps to the live radio in the player and key false to the first subscribed
        /// radio, so at most two ids are polled.
        /// </summary>
        private ConcurrentDictionary<bool, Guid> radioIdsByPlayingState = new ConcurrentDictionary<bool, Guid>();
        /// <summary>
        /// Outer key is the radio id and inner key the item Id; AddToNowPlayingItems replaces an
        /// item that arrives again with the same Id.
        /// </summary>
        public ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, NowPlayingViewModel>> RadioNowPlayingItemsByRadioId { get; set; } = new ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, NowPlayingViewModel>>();
        /// <summary>
        /// Newest LastUpdated seen per radio; the minimum across the polled radios becomes the
        /// request's FromUpdateTime.
        /// </summary>
        public ConcurrentDictionary<Guid, DateTime> LastUpdatedByRadioId { get; set; } = new ConcurrentDictionary<Guid, DateTime>();

        public NowPlayingService()
        {
            radioRESTService = ViewModelLocator.ResolveService<IRadioRESTService>();
            audioService = ViewModelLocator.ResolveService<IAudioService>();

            UIHelper.ApplicationVisibilityChanged += OnApplicationVisibilityChanged;
            audioService.MediaChanged += OnTrackChangedAsync;
            // Due time 0 runs the first poll at once on a thread-pool thread, before any radio is
            // tracked, so that poll requests with no radio filter.
            nowPlayingCheckTimer = new System.Threading.Timer(NowPlayingCheck_Tick, null, 0, nowPlayingCheckPeriod);
        }

        ~NowPlayingService()
        {
            if (audioService != null)
            {
                audioService.MediaChanged -= OnTrackChangedAsync;
            }

            UIHelper.ApplicationVisibilityChanged -= OnApplicationVisibilityChanged;
            nowPlayingCheckTimer?.Dispose();
            cancellationTokenSource.Cancel();
            Dispose();
        }

        private async Task OnTrackChangedAsync(MediaItemViewModel mediaItem)
        {
            await OnTrackChangedAsync(mediaItem, true);
        }

        /// <summary>
        /// fromPlayer is true only for the MediaChanged event; polls pass false so a tick does not
        /// keep rescheduling itself one second later.
        /// </summary>
        private async Task OnTrackChangedAsync(MediaItemViewModel mediaItem, bool fromPlayer)
        {
            try
            {
                //Force wait for executing task continuation operation on a thread pool scheduler to avoid possible dead locks
                await Task.Run(async () =>
                {
                    try
                    {
                        if (mediaItem != null && mediaItem.IsLive)
                        {
                            RadioNowPlayingItemsByRadioId.TryGetValue(mediaItem.Id, out ConcurrentDictionary<Guid, NowPlayingViewModel> nowPlayingItems);
                            this.mediaItem = mediaItem;
                            if (fromPlayer)
                            {
                                // Pulls the next poll forward to one second so data for the new
                                // station arrives soon.
                                nowPlayingCheckTimer.Change(1000, nowPlayingCheckPeriod);
                            }

                            if (!radioIdsByPlayingState.ContainsKey(true) || (radioIdsByPlayingState[true] != mediaItem.Id))
                            {
                                radioIdsByPlayingState[true] = mediaItem.Id;
                            }

                            var nowPlayingValues = nowPlayingItems?.Select(np => np.Value)?.ToList();
                            // Picks the first cached entry close enough to the player's metadata;
                            // with no match nothing is sent and the notification is left as is.
                            var nowPlayingItem = nowPlayingValues?.FirstOrDefault(np => StringUtils.CalculateSimilarity(np.Artist, mediaItem.Artist) >= minimumSimilarityPercentageToMatchAudio && StringUtils.CalculateSimilarity(np.Title, mediaItem.Title) >= minimumSimilarityPercentageToMatchAudio);
                            if (nowPlayingItem != null)
                            {
                                // The matched entry is already current, so the stored list goes
                                // out unchanged.
                                if (nowPlayingItem.Position == 0)
                                {
                                    if (OnNowPlayingChangedAsync != null)
                                    {
                                        await OnNowPlayingChangedAsync?.Invoke(nowPlayingValues);
                                    }

                                    await audioService.UpdateNotificationAsync(nowPlayingItem);
                                }
                                else
                                {
                                    var nowPlayingItemsList = new List<NowPlayingViewModel>();
                                    // Shifts every position so the matched entry becomes 0: if it
                                    // sits at 2, the offset is -2 and positions 0, 1, 2, 3 become
                                    // -2, -1, 0, 1.
                                    var nowPlayingPositionOffset = (sbyte)(0 - nowPlayingItem.Position);

                                    // Works on clones, so the cached entries keep the server's
                                    // positions for the next match.
                                    foreach (var nowPlayingItemFromList in nowPlayingValues.Select(npr => npr.CloneItem()))
                                    {
                                        if (nowPlayingItemFromList != null)
                                        {
                                            nowPlayingItemFromList.Position += nowPlayingPositionOffset;
                                            nowPlayingItemsList.Add(nowPlayingItemFromList);
                                        }
                                    }

                                    if (OnNowPlayingChangedAsync != null)
                                    {
                                        await OnNowPlayingChangedAsync?.Invoke(nowPlayingItemsList);
                                    }

                                    var currentNowPlayingItem = nowPlayingItemsList.FirstOrDefault(lnp => lnp.Position == 0);
                                    if (currentNowPlayingItem != null)
                                    {
                                        await audioService.UpdateNotificationAsync(currentNowPlayingItem);
                                    }

                                    nowPlayingItemsList = null;
                                }
                            }

                            nowPlayingItem = null;
                        }
                        else if (mediaItem == null || !mediaItem.IsLive)
                        {
                            // Dropping the true entry stops polling for the live radio and lets
                            // UpdateNowPlayingDataAsync send the remaining radio's items as
                            // non-live.
                            radioIdsByPlayingState.TryRemove(true, out _);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends every cached item when forced or in radiovision mode; otherwise only items of
        /// radios that are not also the live one, because OnTrackChangedAsync sends the live
        /// radio's list after realigning positions.
        /// </summary>
        private async Task UpdateNowPlayingDataAsync(bool forceSendAllNowPlayingData = false)
        {
            List<NowPlayingViewModel> notLiveNowPlayingItems;
            if (forceSendAllNowPlayingData || audioService.IsRadiovision)
            {
                notLiveNowPlayingItems = RadioNowPlayingItemsByRadioId.Values.SelectMany(np => np.Values).ToList();
            }
            else
            {
                notLiveNowPlayingItems = new List<NowPlayingViewModel>();
                radioIdsByPlayingState.ForEach(ps =>
                {
                    // The true entry always matches itself, and the false entry is skipped when it
                    // names the same radio: live A with subscribed A sends nothing here, live A
                    // with subscribed B sends B's items.
                    if (!radioIdsByPlayingState.Any(s => s.Value == ps.Value && s.Key) && RadioNowPlayingItemsByRadioId.TryGetValue(ps.Value, out ConcurrentDictionary<Guid, NowPlayingViewModel> value))
                    {
                        notLiveNowPlayingItems.AddRange(value.Values);
                    }
                });
            }
            if (notLiveNowPlayingItems.Any() && OnNowPlayingChangedAsync != null)
            {
                await OnNowPlayingChangedAsync?.Invoke(notLiveNowPlayingItems);
            }
        }

        public void SubscribeRadioUpdates(List<Guid> radioIds)
        {
            // Only the first id is tracked; an empty list stores Guid.Empty.
            var firstRadioId = radioIds.FirstOrDefault();
            if (!radioIdsByPlayingState.ContainsKey(false) || radioIdsByPlayingState[false] != firstRadioId)
            {
                radioIdsByPlayingState[false] = firstRadioId;
            }
            
            nowPlayingCheckTimer.Change(1000, nowPlayingCheckPeriod);
        }

        public void UnsubscribeRadioUpdates()
        {
            if (radioIdsByPlayingState.ContainsKey(false))
            {
                // The key stays with Guid.Empty rather than being removed, so later polls still
                // include that value among their radio ids.
                radioIdsByPlayingState[false] = Guid.Empty;
            }
        }

        public void ReloadNowPlayingData()
        {
            nowPlayingCheckTimer.Change(1000, nowPlayingCheckPeriod);
        }

        private void OnApplicationVisibilityChanged(bool isVisible)
        {
            // Hiding the app changes nothing; showing it triggers a poll one second later.
            if (!isVisible)
            {
                return;
            }

            ReloadNowPlayingData();
        }

        private async void NowPlayingCheck_Tick(object state)
        {
            // Only the callback that swaps 0 to 1 runs a poll; any other returns at once.
            if (Interlocked.CompareExchange(ref lockNowPlayingCheck, 1, 0) == 0)
            {
                try
                {
                    // With no tracked radio both values are null, which sends an unfiltered
                    // request and makes UpdateNowPlayingDataAsync send every cached item.
                    var radioIds = radioIdsByPlayingState.Any() ? radioIdsByPlayingState.Values.Distinct().ToList() : null;
                    // A radio never updated yields DateTime.MinValue, so the minimum asks for its
                    // full history; radio A at 10:05 plus a new radio B gives MinValue.
                    var fromUpdateTime = radioIds?.Select(id => LastUpdatedByRadioId.GetValueOrDefault(id)).Min();

                    await GetAndUpdateNowPlayingItems(radioIds, fromUpdateTime);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"There was a problem when trying to get now playing data.\n{ex}");
                }
                // Released after the try/catch so a failed poll does not block later ones.
                Interlocked.Exchange(ref lockNowPlayingCheck, 0);
            }
        }

        private async Task GetAndUpdateNowPlayingItems(List<Guid> radioIds = null, DateTime? fromUpdateTime = null)
        {
            var nowPlayingItems = await radioRESTService.GetRadioNowPlayingItems(new NowPlayingRequest() { RadioIds = radioIds, FromUpdateTime = fromUpdateTime }, cancellationTokenSource);

            nowPlayingItems.ForEach(np =>
            {
                AddToNowPlayingItems(np);
            });

            if (nowPlayingItems.Any())
            {
                await UpdateNowPlayingDataAsync(forceSendAllNowPlayingData: radioIds == null);
                // Reruns matching with the stored player item and fromPlayer false, realigning the
                // live list to fresh data without rescheduling the timer.
                await OnTrackChangedAsync(mediaItem, false);
            }
        }

        private void AddToNowPlayingItems(NowPlayingViewModel nowPlayingItem)
        {
            if (!RadioNowPlayingItemsByRadioId.ContainsKey(nowPlayingItem.RadioId))
            {
                RadioNowPlayingItemsByRadioId[nowPlayingItem.RadioId] = new ConcurrentDictionary<Guid, NowPlayingViewModel>();
            }

            RadioNowPlayingItemsByRadioId[nowPlayingItem.RadioId][nowPlayingItem.Id] = nowPlayingItem;

            // A null LastUpdated compares false here and never moves the stored time; an older
            // item, such as 09:55 against a stored 10:00, leaves 10:00.
            if (nowPlayingItem.LastUpdated > LastUpdatedByRadioId.GetValueOrDefault(nowPlayingItem.RadioId))
            {
                LastUpdatedByRadioId[nowPlayingItem.RadioId] = nowPlayingItem.LastUpdated ?? DateTime.MinValue;
            }
        }
    }
}
