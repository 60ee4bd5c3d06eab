/*
 * Sends the current screen to Firebase Analytics on the main thread when
 * ConstantsSystem.isAnalyticsTrackingEnabled is set, with the type name of T as the screen class.
 */
using Microsoft.AppCenter.Crashes;
using WeldeLor.Constants;
using WeldeLor.Interfaces.Services;
using Plugin.FirebaseAnalytics;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Services
{
    [Preserve(AllMembers = true)]
    public class TrackingService : ITrackingService
    {
        public static void SetCurrentScreen<T>(string screenPath) where T : class
        {
            if (!ConstantsSystem.isAnalyticsTrackingEnabled)
                return;

            try
            {
                // Submit the event to the Main thread to make sure it won't block the caller thread
                Application.Current.Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    CrossFirebaseAnalytics.Current.SetCurrentScreen(screenPath, typeof(T).Name);
                });
            }
            catch (Exception ex)
            {
                // Only failures while scheduling are caught here, such as a missing
                // Application.Current. An exception in the queued call happens later, on the main
                // thread.
                var properties = new Dictionary<string, string> { { "screenPath", screenPath } };

                Crashes.TrackError(ex, properties);
            }
        }
    }
}
