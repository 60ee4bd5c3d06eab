using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    /// <summary>
    /// A panel laid over the page's bottom: hidden until Open, hidden again by Close.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BottomSheet : ContentView
    {
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(BottomSheet), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((BottomSheet)bindable).IsVisible = (bool)newValue);

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        /// <summary>
        /// Closes the sheet; for a close button inside it.
        /// </summary>
        public Command CloseCommand { get; }

        public BottomSheet()
        {
            CloseCommand = new Command(() => IsOpen = false);
            IsVisible = false;
            VerticalOptions = LayoutOptions.End;
        }

        public Task Open()
        {
            IsOpen = true;
            return Task.CompletedTask;
        }

        public Task Close()
        {
            IsOpen = false;
            return Task.CompletedTask;
        }
    }
}
