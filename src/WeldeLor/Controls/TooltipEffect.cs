/*
 * Declares attached tooltip settings for views. Only HasTooltip has a change handler, which keeps
 * at most one ControlTooltipEffect in the view's Effects: true adds one if none is there, false
 * removes the first one found. The getters just read the attached values, giving null text and
 * position and Color.Default colours when unset. There are no setters here, so the values come
 * from XAML or SetValue.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    /// <summary>
    /// Attached properties of a view's tooltip (PromotionRegistrationPopup's e-mail field). HasTooltip
    /// adds or removes the platform's ControlTooltipEffect; the other values are read by that effect.
    /// </summary>
    [Preserve(AllMembers = true)]
    public static class TooltipEffect
    {
        /// <summary>
        /// The default is false, so the handler first runs when the value turns true; set on a
        /// non-View bindable, the value is stored but no effect is added.
        /// </summary>
        public static readonly BindableProperty HasTooltipProperty =
            BindableProperty.CreateAttached("HasTooltip", typeof(bool), typeof(TooltipEffect), false, propertyChanged: OnHasTooltipChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.CreateAttached("Text", typeof(string), typeof(TooltipEffect), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.CreateAttached("TextColor", typeof(Color), typeof(TooltipEffect), Color.Default);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(TooltipEffect), Color.Default);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.CreateAttached("Position", typeof(string), typeof(TooltipEffect), null);

        public static bool GetHasTooltip(BindableObject view) => (bool)view.GetValue(HasTooltipProperty);

        public static string GetText(BindableObject view) => (string)view.GetValue(TextProperty);

        public static Color GetTextColor(BindableObject view) => (Color)view.GetValue(TextColorProperty);

        public static Color GetBackgroundColor(BindableObject view) => (Color)view.GetValue(BackgroundColorProperty);

        public static string GetPosition(BindableObject view) => (string)view.GetValue(PositionProperty);

        private static void OnHasTooltipChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view))
                return;

            // Looking the effect up first keeps a repeated true from adding a second copy, and
            // lets false remove the instance that was added earlier.
            var effect = view.Effects.FirstOrDefault(e => e is ControlTooltipEffect);
            if ((bool)newValue && effect == null)
                view.Effects.Add(new ControlTooltipEffect());
            else if (!(bool)newValue && effect != null)
                view.Effects.Remove(effect);
        }
    }
}
