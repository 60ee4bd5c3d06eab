/*
 * Collects batches of key/value pairs from any thread and, on one dedicated worker thread, merges
 * them into one value per key before raising OnTransactionsAggregated. AggregateTransaction only
 * queues a batch; the worker may sleep first, then blocks for a batch and keeps draining the queue
 * until it is empty, cancelled or the threshold time has passed. Dispose cancels the shared token
 * that ends both adding and the worker loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WeldeLor.Interfaces.Utils;

namespace WeldeLor.Utils
{
    public class TransactionAggregatorService<TKey, TValue> : ITransactionAggregatorService<TKey, TValue>, IDisposable
    {
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// The ConcurrentQueue backing keeps batches in arrival order for the single consumer
        /// thread, while producers may add concurrently.
        /// </summary>
        private readonly BlockingCollection<List<(TKey, TValue)>> transactionItemsCache = new BlockingCollection<List<(TKey, TValue)>>(new ConcurrentQueue<List<(TKey, TValue)>>());

        /// <summary>
        /// Starting at MinValue makes the first worker pass skip its sleep.
        /// </summary>
        private DateTimeOffset lastEventOutTime = DateTimeOffset.MinValue;

        /// <summary>
        /// Created with the Thread constructor, so it is a foreground thread and keeps running
        /// until the token is cancelled.
        /// </summary>
        private readonly Thread eventThread;

        private readonly string serviceName;
        private readonly string transactionAggregatorServiceName;

        protected bool IsDisposed { get; set; }

        protected int EventOutTransactionsDelay { get; set; } = 50;

        protected int MustEventOutThreshold { get; set; } = 200;

        public event EventHandler<List<(TKey, TValue)>> OnTransactionsAggregated;

        #region Constructors and Destructors
        public TransactionAggregatorService(int eventOutTransactionsDelay = 50, int? mustEventOutThreshold = null, string serviceName = null)
        {
            this.transactionAggregatorServiceName = (string.IsNullOrWhiteSpace(serviceName))
                ? $"{typeof(TransactionAggregatorService<TKey, TValue>).Name}<{typeof(TKey).Name}, {typeof(TValue).Name}>"
                : $"{nameof(TransactionAggregatorService<TKey, TValue>)} {serviceName}";
            this.serviceName = serviceName ?? typeof(TValue).Name; //short name for logging purposes
            this.EventOutTransactionsDelay = eventOutTransactionsDelay;
            // With the defaults, a delay of 50 gives a threshold of 200 milliseconds.
            MustEventOutThreshold = mustEventOutThreshold ?? eventOutTransactionsDelay * 4;

            eventThread = new Thread(EventThread_Worker);
            eventThread.Start();
        }

        ~TransactionAggregatorService()
        {
            Dispose(false);
        }
        #endregion


        #region Methods

        /// <summary>
        /// Null or empty lists are dropped; an add after disposal or cancellation throws and is
        /// only logged, so that batch is lost.
        /// </summary>
        public void AggregateTransaction(List<(TKey, TValue)> transactionItems)
        {
            if (transactionItems == null || !transactionItems.Any())
                return;

            try
            {
                transactionItemsCache.Add(transactionItems, cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} There was an error during adding {1} transactions to aggregate. Exception: {2}", serviceName, transactionItems.Count, ex);
            }
        }

        private void EventThread_Worker(object state)
        {
            while (!cancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    var startTimeOfDay = DateTime.Now.TimeOfDay;
                    // Example with 50 and 200: if the last event-out was 250 ms ago the worker
                    // goes straight to collecting; if it was 100 ms ago it first sleeps 50 ms.
                    var delayMilliseconds = (lastEventOutTime <= DateTimeOffset.Now.AddMilliseconds(-MustEventOutThreshold)) ? 0 : EventOutTransactionsDelay;

                    // SEE: https://docs.microsoft.com/en-us/dotnet/standard/threading/methods-for-suspending-thread-execution
                    if (delayMilliseconds > 0)
                    {
                        // NOTE: The "dormant" state of this thread is used as "timer" until the next flush to event out.
                        Thread.Sleep(delayMilliseconds);
                    }

                    // Stamped before any Take, so time spent blocked waiting for a batch counts as
                    // elapsed and the next pass usually skips the sleep.
                    lastEventOutTime = DateTimeOffset.Now;

                    // Later values for the same key, from the same or a later batch, overwrite
                    // earlier ones, so each key is emitted once with its newest value.
                    var transactionItemsByKey = new Dictionary<TKey, TValue>();

                    //--- Collect as many entries as possible, until must event out threshold is reached or
                    //- cancellation is triggered or no more entries in cache
                    var cacheCount = 0;

                    var mustEventOutThresholdMilliseconds = (double)this.MustEventOutThreshold;

                    // NOTE: Take Batch Items Loop
                    var stopwatchDurationMilliseconds = default(TimeSpan);
                    while (true)
                    {
                        // NOTE: Take Batch Item by BlockingCollection.Take
                        var transactionItems = transactionItemsCache.Take(cancellationTokenSource.Token);

                        cacheCount++;

                        // Prep next event output data
                        if (transactionItems != null)
                        {
                            transactionItems.ForEach(transactionItem =>
                            {
                                transactionItemsByKey[transactionItem.Item1] = transactionItem.Item2;
                            });
                        }

                        // Stop Fetch Loop Condition
                        if (cancellationTokenSource.IsCancellationRequested || transactionItemsCache.Count <= 0)
                        {
                            break;
                        }

                        // Elapsed time runs from startTimeOfDay, taken before the sleep, so the
                        // sleep and any blocking wait use up part of the threshold window.
                        if (!(mustEventOutThresholdMilliseconds >= (stopwatchDurationMilliseconds = DateTime.Now.TimeOfDay - startTimeOfDay).TotalMilliseconds))
                        {
                            break;
                        }
                    }

                    //--- Event out items to the client
                    if (!cancellationTokenSource.IsCancellationRequested && transactionItemsByKey.Count > 0)
                    {
                        var transactionItems = transactionItemsByKey.Select(kv => (kv.Key, kv.Value)).ToList();

                        // Handlers run on the worker thread; an exception from one is caught and
                        // logged below, and the merged items are not queued again.
                        this.OnTransactionsAggregated?.Invoke(this, transactionItems);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0} An error occured during eventing out items. Exception: {1}", serviceName, ex);
                }
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Both paths do the same work, and IsDisposed makes repeat calls no-ops; the worker thread
        /// is not joined, so it may still be finishing a pass.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                transactionItemsCache.Dispose();
                cancellationTokenSource.Cancel();

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put clean-up code in Dispose(bool disposing) above.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
