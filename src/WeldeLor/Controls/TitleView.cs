using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    /// <summary>
    /// A page's header bar: its Content (a logo or title) fills the row, the TrailingView (the
    /// bar's buttons) sits at its end.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TitleView : ContentView
    {
        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(TitleView));

        public View TrailingView
        {
            get => (View)GetValue(TrailingViewProperty);
            set => SetValue(TrailingViewProperty, value);
        }

        public TitleView()
        {
            ControlTemplate = new ControlTemplate(() =>
            {
                var trailing = new ContentView();
                trailing.SetBinding(ContentView.ContentProperty,
                    new Binding(nameof(TrailingView), source: RelativeBindingSource.TemplatedParent));
                // The template's views inherit no binding context, so the bar's buttons take the header's.
                trailing.SetBinding(BindingContextProperty,
                    new Binding(nameof(BindingContext), source: RelativeBindingSource.TemplatedParent));

                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                grid.Children.Add(new ContentPresenter(), 0, 0);
                grid.Children.Add(trailing, 1, 0);
                return grid;
            });
        }
    }
}
