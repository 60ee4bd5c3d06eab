/*
 * Expander whose header taps can be switched off through CanExpand. Disabling strips Command and
 * CommandParameter from each TapGestureRecognizer on the Header, saves them in a static dictionary
 * keyed by recognizer Id and collapses the expander. Enabling puts saved pairs back and deletes
 * their entries. The switch is applied again when CanExpand changes and when Header, Content or
 * TouchCaptureView is replaced, so a newly assigned header picks up the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class PlayerExpander : Expander
    {
        /// <summary>
        /// Static and shared by every instance, keyed by recognizer Id. It holds the command and
        /// parameter removed on disable, and an entry is deleted once it is put back.
        /// </summary>
        private static Dictionary<Guid, (ICommand command, object commandParameter)> tapGestureRecognizersCache =
            new Dictionary<Guid, (ICommand command, object commandParameter)>();

        public static readonly BindableProperty CanExpandProperty =
            BindableProperty.Create(nameof(CanExpand),
                typeof(bool),
                typeof(PlayerExpander), false, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // The default is false, and since no change fires for the default, headers
                    // start disabled through the OnPropertyChanged path when Header is set.
                    EnableOrDisableGestures((PlayerExpander)bindable, (bool)newValue);
                });

        public bool CanExpand
        {
            get => (bool)GetValue(CanExpandProperty);
            set => SetValue(CanExpandProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A replaced Header brings its own recognizers, which would otherwise keep their
            // commands whatever CanExpand says.
            if (propertyName == nameof(Header) || propertyName == nameof(Content) ||
                propertyName == nameof(TouchCaptureView))
                EnableOrDisableGestures(this, CanExpand);
        }

        private static void EnableOrDisableGestures(PlayerExpander expander, bool canExpand)
        {
            // Only the Header's tap recognizers are switched; recognizers on Content are left as
            // they are.
            EnableOrDisableTapGesture(expander.Header, canExpand);
            // Collapses as well, so a disabled expander cannot stay open with no way for the user
            // to close it.
            if (!canExpand)
                expander.IsExpanded = false;
        }

        private static void EnableOrDisableTapGesture(View view, bool isEnabled)
        {
            (view?.GestureRecognizers?.OfType<TapGestureRecognizer>())?.ForEach(
                tapGesture =>
                {
                    if (!isEnabled)
                    {
                        // Checked so a second disable keeps the saved command rather than the null
                        // the first disable left behind.
                        if (!tapGestureRecognizersCache.ContainsKey(tapGesture.Id))
                            tapGestureRecognizersCache[tapGesture.Id] =
                                (tapGesture.Command, tapGesture.CommandParameter);
                        tapGesture.Command = null;
                        tapGesture.CommandParameter = null;
                    }
                    else
                    {
                        // A recognizer that was never disabled has no entry and keeps its current
                        // command.
                        if (tapGestureRecognizersCache.TryGetValue(tapGesture.Id,
                            out var storedGestureRecognizer))
                        {
                            tapGesture.Command = storedGestureRecognizer.command;
                            tapGesture.CommandParameter = storedGestureRecognizer.commandParameter;
                            // Removing the entry lets a later disable save fresh values;
                            // recognizers disabled and never enabled again keep their entries.
                            tapGestureRecognizersCache.Remove(tapGesture.Id);
                        }
                    }
                });
        }
    }
}
