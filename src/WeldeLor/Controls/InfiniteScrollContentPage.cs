/*
 * Gives reactive content views infinite scrolling. ScrollView_OnScrolled must be wired to a
 * ScrollView's Scrolled event. When the offset comes within 330 units of the bottom, it starts
 * LoadMoreAsync, which subclasses override to load more content. An atomic flag lets only one load
 * run at a time.
 */
using ReactiveUI.XamForms;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class InfiniteScrollContentPage<TViewModel> : ReactiveContentView<TViewModel> where TViewModel : class
    {
        /// <summary>
        /// 0 means idle. 1 means a load is running or in its 500 ms cooldown. It is only changed
        /// through Interlocked.
        /// </summary>
        private int lockIsLoading = 0;
        public void ScrollView_OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollView = sender as ScrollView;
            if (scrollView is null)
            {
                return;
            }
            int loadMoreOffset = -330;
            // Example: content 2000 tall in an 800-tall view gives 2000 - 800 - 330 = 870, so
            // loading starts once ScrollY reaches 870.
            var loadStartScrollY = (scrollView.ContentSize.Height - scrollView.Height) + loadMoreOffset;
            // Content less than 330 units taller than the view never triggers a load.
            if (loadStartScrollY <= 0 || Math.Floor(loadStartScrollY) > Math.Floor(e.ScrollY))
            {
                return;
            }

            // only one thread can pass this to the lock
            if (Interlocked.CompareExchange(ref lockIsLoading, 1, 0) == 0)
            {
                // The continuation runs once the load task ends, even if it faulted, and clears
                // the flag 500 ms later.
                LoadMoreAsync().ContinueWith(async p =>
                {
                    await Task.Delay(500);
                    Interlocked.CompareExchange(ref lockIsLoading, 0, 1);
                }).ConfigureAwait(false);
            }
        }


        /// <summary>
        /// The default does nothing.
        /// </summary>
        protected virtual Task LoadMoreAsync()
        {
            return Task.CompletedTask;
        }
    }
}
