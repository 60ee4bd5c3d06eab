/*
 * Builds a delete-button view in code: a bordered grid with a red gradient behind a small round
 * button that shows a close icon. Tapping the button runs the delete command of the nearest
 * enclosing FavoritesPodcastPage's binding context, passing the item this view is bound to.
 */
using WeldeLor.ViewModels.Favorites;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace WeldeLor.Views.Favorites {

	public partial class FavoritesPodcastPage : global::ReactiveUI.XamForms.ReactiveContentView<FavoritesPodcastPageViewModel> {

		private sealed class ContinueListeningDeleteButtonTemplate {

			/// <summary>
			/// Each call builds a fresh view tree, so every item gets its own controls.
			/// </summary>
			internal object LoadDataTemplate() {
				var border = new SfBorder();
				border.Margin = new Thickness(0d, 8d);
				// Dynamic resources follow later changes to the resource, while the
				// FindStaticResource values are read once when the tree is built.
				border.SetDynamicResource(SfBorder.BackgroundColorProperty, "PrimaryColor");
				border.BorderColor = (Color)FindStaticResource("Transparent");
				border.SetValue(SfBorder.BorderWidthProperty, 0d);
				border.SetValue(SfBorder.CornerRadiusProperty, new Thickness(30d, 0d, 0d, 30d));

				var grid = new Grid();

				var gradient = new SfGradientView();
				gradient.Style = (Style)FindStaticResource("RedGradientStyle");
				grid.Children.Add(gradient);

				var deleteButton = new SfButton();
				deleteButton.SetDynamicResource(SfButton.BackgroundColorProperty, "Gray-Bg");
				// The command is found by searching up the visual tree for the page and reading
				// its BindingContext.
				deleteButton.SetBinding(SfButton.CommandProperty, new Binding(
					"BindingContext.DeleteContinueListeningItemCommand",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(FavoritesPodcastPage))));
				// The "." path passes the item bound to this view itself as the parameter.
				deleteButton.SetBinding(SfButton.CommandParameterProperty, new Binding("."));
				deleteButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(16d));
				deleteButton.HeightRequest = 32d;
				deleteButton.WidthRequest = 32d;
				deleteButton.Style = (Style)FindStaticResource("IconButtonStyle");

				var closeLabel = new Label();
				closeLabel.BackgroundColor = Color.Transparent;
				closeLabel.Style = (Style)FindStaticResource("IconLabelStyle");
				closeLabel.Text = (string)FindStaticResource("Close");
				closeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryDarkenColor");
				closeLabel.VerticalTextAlignment = TextAlignment.Center;

				deleteButton.SetValue(SfButton.ContentProperty, closeLabel);
				grid.Children.Add(deleteButton);

				border.Content = grid;
				return border;
			}

			/// <summary>
			/// Returns null for a key that is not in the application resources.
			/// </summary>
			private static object FindStaticResource(string key) {
				object value;
				return Application.Current.Resources.TryGetValue(key, out value) ? value : null;
			}
		}
	}
}
