// Stand-in for ReactiveUI.XamForms ReactiveContentPage<T>: a ContentPage that is an IViewFor<T>,
// its ViewModel and BindingContext kept together.
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    public class ReactiveContentPage<TViewModel> : ContentPage, IViewFor<TViewModel>
        where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(
            nameof(ViewModel), typeof(TViewModel), typeof(ReactiveContentPage<TViewModel>), default(TViewModel),
            BindingMode.OneWay, propertyChanged: (b, o, n) => ViewModelSync.OnViewModelChanged<TViewModel>(b, n));

        static ReactiveContentPage() => ActivationForViewFetcher.EnsureRegistered();

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ViewModel = BindingContext as TViewModel;
        }
    }

    internal static class ViewModelSync
    {
        /// <summary>Hands a new ViewModel on as BindingContext; a null one clears only a context of the view model's type.</summary>
        public static void OnViewModelChanged<TViewModel>(BindableObject bindable, object newValue)
            where TViewModel : class
        {
            if (!ReferenceEquals(bindable.BindingContext, newValue) && (newValue != null || bindable.BindingContext is TViewModel))
                bindable.BindingContext = newValue;
        }
    }
}
