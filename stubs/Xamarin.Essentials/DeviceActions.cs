// Stand-in for Xamarin.Essentials Browser, Launcher, Share, Email and Clipboard: each request is
// printed as one line on the console and reported as done.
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

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode) => OpenAsync(new Uri(uri), launchMode);

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine($"[Browser] open {uri} ({launchMode})");
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[Launcher] open {uri}");
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri) => TryOpenAsync(new Uri(uri));

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine($"[Launcher] try open {uri}");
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
            Console.WriteLine($"[Email] to={string.Join(";", message?.To ?? new List<string>())} subject=\"{message?.Subject}\" body=\"{message?.Body}\"");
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
