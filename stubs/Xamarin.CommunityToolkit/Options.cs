// Stand-in for Xamarin.CommunityToolkit.UI.Views.Options: what a snackbar shows.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    public class MessageOptions
    {
        public string Message { get; set; }

        public Color Foreground { get; set; } = Color.Default;
    }

    public class SnackBarOptions
    {
        public MessageOptions MessageOptions { get; set; } = new MessageOptions();

        public Color BackgroundColor { get; set; } = Color.Default;

        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);
    }
}
