// Stand-in for Xamarin.CommunityToolkit.UI.Views Expander: a header that, tapped, shows or hides
// its content. Header and Content are real children of the layout.
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander));

        public static readonly BindableProperty TouchCaptureViewProperty =
            BindableProperty.Create(nameof(TouchCaptureView), typeof(View), typeof(Expander));

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((Expander)b).UpdateContentVisibility());

        readonly TapGestureRecognizer toggleGesture;
        View tapTarget;

        public Expander()
        {
            Spacing = 0;
            toggleGesture = new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) };
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        /// <summary>The view whose tap toggles the expander; the header when not set.</summary>
        public View TouchCaptureView
        {
            get => (View)GetValue(TouchCaptureViewProperty);
            set => SetValue(TouchCaptureViewProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>Lays the parts out before a derived class sees the change, so it finds the tap gesture in place.</summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (propertyName == nameof(Header) || propertyName == nameof(Content) || propertyName == nameof(TouchCaptureView))
                Arrange();
            base.OnPropertyChanged(propertyName);
        }

        void Arrange()
        {
            Children.Clear();
            if (Header != null)
                Children.Add(Header);
            if (Content != null)
                Children.Add(Content);

            var target = TouchCaptureView ?? Header;
            if (!ReferenceEquals(target, tapTarget))
            {
                tapTarget?.GestureRecognizers.Remove(toggleGesture);
                tapTarget = target;
                if (target != null && !target.GestureRecognizers.Contains(toggleGesture))
                    target.GestureRecognizers.Add(toggleGesture);
            }
            UpdateContentVisibility();
        }

        /// <summary>
        /// Shows or hides the content at once; the toolkit's Expander animates the change over
        /// ExpandAnimationLength and CollapseAnimationLength, which this stub does not.
        /// </summary>
        void UpdateContentVisibility()
        {
            if (Content != null)
                Content.IsVisible = IsExpanded;
        }
    }
}
