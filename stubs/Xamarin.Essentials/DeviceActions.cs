// Stand-in for Xamarin.Essentials Browser, Launcher, Share, Email and Clipboard: each request is
// printed as one line on the console and reported as done (Browser, Launcher and Email also keep it in DeviceRequests).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    /// <summary>Host hook: the lines of the Browser, Launcher and Email requests made so far.</summary>
    public static class DeviceRequests
    {
        public static readonly System.Collections.Concurrent.ConcurrentQueue<string> Made = new System.Collections.Concurrent.ConcurrentQueue<string>();

        internal static void Add(string line)
        {
            Console.WriteLine(line);
            Made.Enqueue(line);
        }
    }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            DeviceRequests.Add($"[Browser] open {uri} ({launchMode})");
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            DeviceRequests.Add($"[Launcher] open {uri}");
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri) => TryOpenAsync(new Uri(uri));

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            DeviceRequests.Add($"[Launcher] try open {uri}");
            // Always reports success; Essentials gives false when no app on the device can open
            // the URI.
            return Task.FromResult(true);
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[Share] title=\"{request?.Title}\" uri={request?.Uri}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            DeviceRequests.Add($"[Email] to={string.Join(";", message?.To ?? new List<string>())} subject=\"{message?.Subject}\" body=\"{message?.Body}\"");
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        static string text;

        public static Task SetTextAsync(string value)
        {
            text = value;
            Console.WriteLine($"[Clipboard] set \"{value}\"");
            return Task.CompletedTask;
        }

        /// <summary>The text last copied (for the host).</summary>
        public static Task<string> GetTextAsync() => Task.FromResult(text);
    }
}
