/*
 * Builds the item template for the special-discounts rotator. Every created item is a shadowed
 * card with rounded corners that holds one image, which is sourced from the item's MediaMobile
 * value. Tapping the card runs a command taken from the rotator's binding context and passes the
 * item itself.
 */
using FFImageLoading.Forms;
using Syncfusion.XForms.Cards;
using Xamarin.Forms;
using NameScope = Xamarin.Forms.Internals.NameScope;
using INameScope = Xamarin.Forms.Internals.INameScope;

namespace WeldeLor.Views.Clubcard {
	public partial class ClubcardPage : ReactiveUI.XamForms.ReactiveContentView<global::WeldeLor.ViewModels.Clubcard.ClubcardPageViewModel> {

		private DataTemplate CreateSpecialDiscountTemplate() {
			return new DataTemplate(() => {
				var container = new StackLayout {
					Margin = new Thickness(0),
					Padding = new Thickness(0),
					Spacing = 0
				};

				var card = new SfCardView {
					HasShadow = true
				};
				card.SetValue(SfCardView.CornerRadiusProperty, new Thickness(15));

				var cardContent = new StackLayout {
					Spacing = 0
				};

				var tapGesture = new TapGestureRecognizer();
				// The command path starts at the rotator because the template's own binding
				// context is the item, not the page view model.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
					new Binding("BindingContext.SpecialDiscountSelectedCommand", source: specialDiscountsRotator));
				// The path "." passes the whole bound item as the command parameter.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				cardContent.GestureRecognizers.Add(tapGesture);

				var specialDiscountImage = new global::WeldeLor.Controls.OptimizedCachedImage {
					Aspect = Aspect.AspectFit,
					IsOpaque = true,
					DownsampleToViewSize = false,
					StyleId = "specialDiscountImage"
				};
				specialDiscountImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-200");
				specialDiscountImage.SetBinding(global::WeldeLor.Controls.OptimizedCachedImage.SourceToOptimizeProperty,
					new Binding("MediaMobile"));
				// Height follows the rotator's width, so a rotator 360 wide gives an image box 360
				// tall.
				specialDiscountImage.SetBinding(VisualElement.HeightRequestProperty,
					new Binding("Width", source: specialDiscountsRotator));
				specialDiscountImage.SetBinding(CachedImage.TransformationsProperty,
					new Binding("Transformations", BindingMode.TwoWay));

				// The scope is created inside the factory, so each template instance registers the
				// name in its own scope.
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(container, nameScope);
				nameScope.RegisterName("specialDiscountImage", specialDiscountImage);

				cardContent.Children.Add(specialDiscountImage);
				card.Content = cardContent;
				container.Children.Add(card);
				return container;
			});
		}
	}
}
