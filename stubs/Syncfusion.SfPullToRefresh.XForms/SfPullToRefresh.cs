// Stand-in for Syncfusion.SfPullToRefresh.XForms (SfPullToRefresh): a ContentView that shows its PullableContent;
// a pull (Refresh) sets IsRefreshing, raises Refreshing and runs RefreshCommand.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public class RefreshingEventArgs : EventArgs
    {
        public bool Refreshed { get; set; } = true;
    }

    [ContentProperty(nameof(PullableContent))]
    public class SfPullToRefresh : ContentView
    {
        public static readonly BindableProperty PullableContentProperty =
            BindableProperty.Create(nameof(PullableContent), typeof(View), typeof(SfPullToRefresh), null,
                propertyChanged: (b, o, n) => ((SfPullToRefresh)b).Content = (View)n);
        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(SfPullToRefresh), null);
        public static readonly BindableProperty RefreshCommandParameterProperty =
            BindableProperty.Create(nameof(RefreshCommandParameter), typeof(object), typeof(SfPullToRefresh), null);
        public static readonly BindableProperty ProgressStrokeColorProperty =
            BindableProperty.Create(nameof(ProgressStrokeColor), typeof(Color), typeof(SfPullToRefresh), Color.Default);
        public static readonly BindableProperty IsPullToRefreshEnabledProperty =
            BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(SfPullToRefresh), true);

        public View PullableContent { get => (View)GetValue(PullableContentProperty); set => SetValue(PullableContentProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
        public object RefreshCommandParameter { get => GetValue(RefreshCommandParameterProperty); set => SetValue(RefreshCommandParameterProperty, value); }
        public Color ProgressStrokeColor { get => (Color)GetValue(ProgressStrokeColorProperty); set => SetValue(ProgressStrokeColorProperty, value); }
        public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }

        public event EventHandler<RefreshingEventArgs> Refreshing;
        public event EventHandler Refreshed;

        /// <summary>
        /// What a pull does: sets IsRefreshing, raises Refreshing and runs RefreshCommand. The command's owner ends the
        /// refresh by setting IsRefreshing back; with no command, a handler that leaves Refreshed true ends it.
        /// </summary>
        public void Refresh()
        {
            if (!IsEnabled || !IsPullToRefreshEnabled || IsRefreshing)
                return;
            IsRefreshing = true;
            var args = new RefreshingEventArgs();
            Refreshing?.Invoke(this, args);
            var command = RefreshCommand;
            if (command != null)
            {
                if (command.CanExecute(RefreshCommandParameter))
                    command.Execute(RefreshCommandParameter);
                else
                    IsRefreshing = false;
            }
            else if (args.Refreshed)
            {
                IsRefreshing = false;
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsRefreshingProperty.PropertyName && !IsRefreshing)
                Refreshed?.Invoke(this, EventArgs.Empty);
        }
    }
}
