// Stand-in for Xamarin.CommunityToolkit.UI.Views Popup: a view shown over the page through
// Navigation.ShowPopup; without a device the shown popups are kept in PopupExtensions.OpenPopups.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public abstract class BasePopup : ContentView
    {
        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(Size), typeof(BasePopup), default(Size));

        public Size Size
        {
            get => (Size)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        protected void OnDismissed() => Extensions.PopupExtensions.Close(this);
    }

    public class Popup<T> : BasePopup
    {
        readonly TaskCompletionSource<T> result = new TaskCompletionSource<T>();

        /// <summary>Completes with the value handed to Dismiss.</summary>
        public Task<T> Result => result.Task;

        public void Dismiss(T value)
        {
            if (result.TrySetResult(value))
                OnDismissed();
        }
    }

    public class Popup : Popup<object>
    {
    }
}
