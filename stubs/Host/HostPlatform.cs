// Stands in for the phone's Xamarin.Forms platform (Android): one main-thread loop, timers, named font
// sizes, device info and system resources, so that Xamarin.Forms runs without a device.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Host
{
    public static class HostPlatform
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread mainThread;

        /// <summary>Starts the main-thread loop and hands Xamarin.Forms its platform services; runs once.</summary>
        public static void Init()
        {
            lock (queue)
            {
                if (mainThread != null) return;
                mainThread = new Thread(Loop) { IsBackground = true, Name = "main" };
                mainThread.Start();
                Device.PlatformServices = new PlatformServices();
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                PlatformHelpers.Register();
                RxApp.MainThreadScheduler = new LoopScheduler();
                MessagingCenter.Subscribe<Page, AlertArguments>(queue, Page.AlertSignalName, (_, alert) =>
                {
                    // Every alert is answered at once from AlertAnswer and logged, where the
                    // Android platform shows a dialog and waits for a tap; an alert with no accept
                    // button always gets false.
                    var answer = alert.Accept != null && AlertAnswer;
                    Console.WriteLine($"alert: {alert.Title}: {alert.Message} -> {(answer ? alert.Accept : alert.Cancel)}");
                    alert.SetResult(answer);
                });
            }
        }

        /// <summary>The phone's user's answer to an alert with two buttons: true taps accept, false cancel.</summary>
        public static bool AlertAnswer = true;

        static readonly PropertyInfo isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>Gives the app's pages and scroll views, now and later, a platform as their renderers would (their alerts are then shown).</summary>
        public static void ShowPages(Application app)
        {
            void Enable(Element element)
            {
                if (element is Page page) isPlatformEnabled.SetValue(page, true);
                // A scroll view scrolls at once, as the platform's does, when the app asks it to.
                if (element is ScrollView scroll)
                    ((IScrollViewController)scroll).ScrollToRequested += (_, e) => Post(() =>
                    {
                        // The view jumps straight to the asked position and reports the scroll
                        // finished even when animation is asked for, which the Android scroll view
                        // would play.
                        scroll.SetScrolledPosition(e.ScrollX, e.ScrollY);
                        scroll.SendScrollFinished();
                    });
            }
            void EnableAll(Element element)
            {
                Enable(element);
                foreach (var child in ((IElementController)element).LogicalChildren) EnableAll(child);
            }
            // Added elements come one by one, each descendant of an added view too.
            app.DescendantAdded += (_, e) => Enable(e.Element);
            if (app.MainPage != null) EnableAll(app.MainPage);
        }

        static void Loop()
        {
            // As on the phone, awaits begun on the main thread go on there.
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Console.Error.WriteLine("main thread: " + e); }
            }
        }

        public static bool IsMainThread => Thread.CurrentThread == mainThread;

        public static void Post(Action action) => queue.Add(action);

        /// <summary>Runs the function on the main thread and waits for its result.</summary>
        public static T Run<T>(Func<T> function)
        {
            if (IsMainThread) return function();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { done.SetResult(function()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void Run(Action action) => Run(() => { action(); return true; });

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state) => HostPlatform.Post(() => callback(state));
            public override void Send(SendOrPostCallback callback, object state) => Run(() => callback(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        sealed class LoopScheduler : LocalScheduler
        {
            public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                var result = new SingleAssignmentDisposableHolder();
                void Invoke() { if (!result.Cancelled) result.Inner = action(this, state); }
                if (dueTime <= TimeSpan.Zero) Post(Invoke);
                else new Timer(_ => Post(Invoke), null, dueTime, Timeout.InfiniteTimeSpan);
                return result;
            }
        }

        sealed class SingleAssignmentDisposableHolder : IDisposable
        {
            public bool Cancelled;
            public IDisposable Inner;
            public void Dispose() { Cancelled = true; Inner?.Dispose(); }
        }

        sealed class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => !IsMainThread;
            /// <summary>
            /// Always Light, where Android follows the system's dark-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Post(action);
            public Ticker CreateTicker() => new HostTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: return 16;
                    case NamedSize.Large: return 20;
                    case NamedSize.Subtitle: return 18;
                    case NamedSize.Title: return 22;
                    case NamedSize.Header: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            /// <summary>
            /// The cancellation token is ignored here, so a cancelled download still runs to its
            /// end, unlike the Android platform services, which pass the token on.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);

            public IIsolatedStorageFile GetUserStoreForApplication() => new FileStore();

            public void OpenUriAction(Uri uri) => Console.WriteLine("open: " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Post(() =>
                {
                    if (!callback()) timer.Dispose();
                    else timer.Change(interval, Timeout.InfiniteTimeSpan);
                }), null, interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => Environment.Exit(0);

            /// <summary>
            /// Every view's native size is zero by zero here, where Android has the view's renderer
            /// measure it.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }

        sealed class HostTicker : Ticker
        {
            Timer timer;
            protected override void EnableTimer() => timer = new Timer(_ => Post(() => SendSignals(-1)), null, 16, 16);
            protected override void DisableTimer() { timer?.Dispose(); timer = null; }
        }

        sealed class HostDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// These are fixed sizes of one phone, where the Android DeviceInfo reads the actual
            /// display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 2340);
            public override Size ScaledScreenSize => new Size(392.7, 850.9);
            public override double ScalingFactor => 2.75;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// The dictionary is empty, so the Device.Styles keys that Android fills from its theme
            /// are not defined here.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
