/*
 * Routes SfListView item taps to a bindable ICommand and passes the tapped item's data as the
 * parameter. The handler is hooked on attach and unhooked on detach. A tap does nothing while
 * Command is null or while CanExecute returns false.
 */
using Syncfusion.ListView.XForms;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Behaviors
{
    [Preserve(AllMembers = true)]
    public class SfListViewTapBehavior : Behavior<SfListView>
    {
        /// <summary>
        /// Command is a bindable property, so it can be supplied through a binding instead of being
        /// set in code.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfListViewTapBehavior));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        protected override void OnAttachedTo(SfListView bindableListView)
        {
            if (bindableListView == null)
                return;

            base.OnAttachedTo(bindableListView);
            bindableListView.ItemTapped += this.BindableListView_ItemTapped;
        }

        protected override void OnDetachingFrom(SfListView bindableListView)
        {
            if (bindableListView == null)
                return;

            base.OnDetachingFrom(bindableListView);
            bindableListView.ItemTapped -= this.BindableListView_ItemTapped;
        }

        private void BindableListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (this.Command == null)
                return;

            // CanExecute and Execute get the same e.ItemData, so a command can refuse single
            // items; for example, CanExecute returning false for one row makes taps on that row do
            // nothing.
            if (this.Command.CanExecute(e.ItemData))
                this.Command.Execute(e.ItemData);
        }
    }
}
