// Stands in for the phone's platform project: the helpers that it hands to the app through
// DependencyService (list views, window, bars, toasts, picture-in-picture, media metadata) and
// the file store that Xamarin.Forms caches images in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Common.ViewModels.Radios;
using Syncfusion.ListView.XForms;
using WeldeLor.Interfaces.Helpers;
using WeldeLor.Interfaces.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Host
{
    static class PlatformHelpers
    {
        public static void Register()
        {
            DependencyService.Register<IDependencyServiceListView, ListViewHelper>();
            DependencyService.Register<IWindowManager, WindowManager>();
            DependencyService.Register<IBarHelper, BarHelper>();
            DependencyService.Register<IMessageHelper, MessageHelper>();
            DependencyService.Register<IPiPHelper, PiPHelper>();
            DependencyService.Register<IMetadataHelper, MetadataHelper>();
        }
    }

    sealed class ListViewHelper : IDependencyServiceListView
    {
        public void SetNestedScrollingEnabled(SfListView listView) { }
    }

    sealed class WindowManager : IWindowManager
    {
        public void ExtendScreenToUseStatusAndNavigationBar() { }
        public void UseNormalScreenSettings() { }
    }

    sealed class BarHelper : IBarHelper
    {
        public double GetStatusBarHeight() => 24;
        public double GetNavigationBarHeight() => 48;
    }

    sealed class MessageHelper : IMessageHelper
    {
        public void ShowLongAlert(string message) => Console.WriteLine("toast: " + message);
        public void ShowShortAlert(string message) => Console.WriteLine("toast: " + message);
    }

    sealed class PiPHelper : IPiPHelper
    {
        public Action<bool> OnPictureInPictureStateChanging { get; set; }
    }

    sealed class MetadataHelper : IMetadataHelper
    {
        public object GetMetadataBundle(NowPlayingViewModel nowPlaying) => new Dictionary<string, string> { ["artist"] = nowPlaying.Artist };
    }

    /// <summary>A folder in the temporary directory, where Xamarin.Forms keeps its image cache.</summary>
    sealed class FileStore : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "weldelor-host-store");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
