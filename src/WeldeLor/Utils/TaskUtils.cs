/*
 * Races a task against a cancellable delay, returning the task's result if it finishes first and
 * throwing TimeoutException otherwise.
 */
using System;
using System.Xml.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace WeldeLor.Utils
{
    public static class TaskUtils
    {
        public static async Task<TResult> TimeoutAfter<TResult>(
            this Task<TResult> task,
            TimeSpan timeout,
            CancellationToken cancellationToken = new CancellationToken())
        {
            // The caller's token is checked only here, before the race starts.
            cancellationToken.ThrowIfCancellationRequested();

            using (CancellationTokenSource timeoutCancellationTokenSource = new CancellationTokenSource())
            {
                Task completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
                if (completedTask == task)
                {
                    // Stops the pending delay so its timer is released.
                    timeoutCancellationTokenSource.Cancel();
                    return await task;
                }

                // The timeout is shown as minutes, seconds and milliseconds only, so 1.5 seconds
                // prints as 00:01.500.
                throw new TimeoutException(string.Format("{0}: The operation has timed out after {1:mm\\:ss\\.fff}", nameof(TimeoutAfter), timeout));
            }
        }
    }
}
