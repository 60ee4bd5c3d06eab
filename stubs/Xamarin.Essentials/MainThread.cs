// Stand-in for Xamarin.Essentials MainThread: runs through Xamarin.Forms' Device main thread.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>True on Xamarin.Forms' main thread; before Forms is started every thread counts as main.</summary>
        public static bool IsMainThread
        {
            get
            {
                try
                {
                    return !Device.IsInvokeRequired;
                }
                catch (InvalidOperationException)
                {
                    return true;
                }
            }
        }

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            if (IsMainThread)
            {
                action();
                return Task.CompletedTask;
            }
            return Device.InvokeOnMainThreadAsync(action);
        }
    }
}
