using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Input;
using Common.Enumerators.User;
using Microsoft.AspNetCore.Builder;
using WeldeLor.Constants;
using WeldeLor.Enumerators.General;
using WeldeLor.Interfaces.Services;
using WeldeLor.ViewModels;
using WeldeLor.Views;
using WeldeLor.Host;
using Xamarin.Forms;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>
    /// The backend stand-in on a free 127.0.0.1 port and the host stand-in's Xamarin.Forms, shared by
    /// the tests that start the app; settings live in a fresh folder.
    /// </summary>
    public sealed class Station : IDisposable
    {
        public readonly string Url;
        public readonly WebApplication Server;
        public static readonly string DataDirectory = Path.Combine(Path.GetTempPath(), "weldelor-tests-" + Guid.NewGuid().ToString("N"));

        public Station()
        {
            Environment.SetEnvironmentVariable("WELDELOR_DATA_DIR", DataDirectory);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            Server = ApiServer.Program.Start(Url);
        }

        /// <summary>Forgets what earlier starts saved on the phone.</summary>
        public void ClearPhone()
        {
            if (Directory.Exists(DataDirectory)) Directory.Delete(DataDirectory, true);
        }

        /// <summary>Creates App as the phone does and returns it once started.</summary>
        public App Start()
        {
            // A phone runs one App at a time: the pages of the one before let go of the view models
            // that the next shares with them (AppContainer's singletons live for the test run).
            if (current?.MainPage is NavigationPage before)
                OnMain(() => { foreach (var page in before.Navigation.NavigationStack) page.BindingContext = null; return 0; });
            return current = Program.Start(Url);
        }

        static App current;

        /// <summary>A later start, logged out: StartPage on the channels tab; returns its view model.</summary>
        public StartPageViewModel StartOnStartPage()
        {
            ViewModelLocator.ResolveService<ISettingsService>().TrySetSettings(SettingsKey.StartupCount, 1);
            var page = Shown(Start());
            Assert.IsType<StartPage>(page);
            return (StartPageViewModel)page.BindingContext;
        }

        /// <summary>Logs the seed's demo user in through the app's own authorization service.</summary>
        public static void LogIn(string email = "demo@example.com", string password = "Demo1234") =>
            Assert.Equal(EUserLoginStatus.Success, ViewModelLocator.ResolveService<IAuthorizationService>().LoginAsync(email, password).GetAwaiter().GetResult());

        public static void LogOut() => ViewModelLocator.ResolveService<IAuthorizationService>().LogoutAsync().GetAwaiter().GetResult();

        /// <summary>A tap on a tab of the start page.</summary>
        public static void OpenTab(StartPageViewModel start, ENavigationPage tab) => OnMain(() => start.SelectedNavigationPage = tab);

        /// <summary>Runs a bound command on the main thread, as a tap does.</summary>
        public static void Execute(ICommand command, object parameter = null) => OnMain(() =>
        {
            command.Execute(parameter);
            return true;
        });

        public static T OnMain<T>(Func<T> function) => HostPlatform.Run(function);

        /// <summary>The page that the app shows now.</summary>
        public static Page Shown(Application app) => OnMain(() => Program.ShownPage(app));

        /// <summary>The first element of type T under the root (that fits the condition, where one is given), or null.</summary>
        public static T Find<T>(Element root, Func<T, bool> where = null) where T : Element => OnMain(() =>
        {
            T Walk(Element element)
            {
                if (element is T found && (where == null || where(found))) return found;
                foreach (var child in ((IElementController)element).LogicalChildren)
                    if (Walk(child) is T inner) return inner;
                return null;
            }
            return Walk(root);
        });

        /// <summary>Waits up to ten seconds for the condition, checked on the main thread.</summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            for (var i = 0; i < 200; i++)
            {
                if (OnMain(condition)) return;
                Thread.Sleep(50);
            }
            Assert.Fail("timed out waiting for " + what);
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
            ClearPhone();
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<Station> { }
}
