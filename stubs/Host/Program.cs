// Stands in for the phone: points the app at the backend, creates App, sends it start and prints the
// page that it shows as text, again whenever the shown page changes, until standard input closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WeldeLor.Constants;
using Xamarin.Forms;

namespace WeldeLor.Host
{
    public static class Program
    {
        public const string DefaultServer = "http://127.0.0.1:5080";

        public static int Main(string[] args)
        {
            var app = Start(args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("WELDELOR_SERVER") ?? DefaultServer);
            Page shown = null;
            string text = null;
            using (new Timer(_ => HostPlatform.Post(() =>
            {
                var page = ShownPage(app);
                if (page != shown)
                {
                    shown?.SendDisappearing();
                    shown = page;
                    page?.SendAppearing();
                }
                var now = Describe(page);
                if (now != text) Console.WriteLine(text = now);
            }), null, 0, 500))
            {
                while (Console.In.ReadLine() != null) { }
            }
            return 0;
        }

        /// <summary>Starts Xamarin.Forms, points the app at the server, creates App and sends it start.</summary>
        public static App Start(string server)
        {
            HostPlatform.Init();
            ConstantsSystem.serverRESTUri = server;
            return HostPlatform.Run(() =>
            {
                var app = new App();
                HostPlatform.ShowPages(app);
                app.SendStart();
                return app;
            });
        }

        /// <summary>The page on top: the last modal page, else the navigation page's current one.</summary>
        public static Page ShownPage(Application app)
        {
            var page = app.MainPage;
            var modal = page?.Navigation.ModalStack.LastOrDefault();
            if (modal != null) page = modal;
            while (page is NavigationPage navigation && navigation.CurrentPage != null)
                page = navigation.CurrentPage;
            return page;
        }

        /// <summary>The page's type, then the texts of its labels, buttons and entries in order.</summary>
        public static string Describe(Element page)
        {
            var lines = new List<string> { "== " + page?.GetType().Name };
            void Walk(Element element)
            {
                if (element is VisualElement visual && !visual.IsVisible) return;
                var text = element is Label label ? label.Text ?? label.FormattedText?.ToString()
                    : element is Button button ? button.Text
                    : element is InputView input ? (input as Entry)?.Text ?? (input as Editor)?.Text ?? input.Placeholder
                    : null;
                if (!string.IsNullOrWhiteSpace(text))
                    lines.Add(text.Trim());
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Walk(child);
            }
            if (page != null) Walk(page);
            return string.Join(Environment.NewLine, lines);
        }
    }
}
