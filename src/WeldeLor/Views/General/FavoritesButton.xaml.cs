/*
 * Exposes a content view whose favorite, bookmark, in-progress and can-mark flags plus a command
 * and its parameter are bindable properties that a host page sets or binds. Each wrapper property
 * reads and writes the view's bindable-property store through GetValue and SetValue, so bindings
 * and code see one value.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
	[Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FavoritesButton : ContentView
	{
		/// <summary>
		/// Registered with TwoWay as default mode, so a binding that names no mode writes changes
		/// made here back to its source.
		/// </summary>
		public static BindableProperty IsFavoriteProperty = BindableProperty.Create(
			nameof(IsFavorite), typeof(bool), typeof(FavoritesButton), false, BindingMode.TwoWay);

		public bool IsFavorite
		{
			get => (bool)GetValue(IsFavoriteProperty);
			set => SetValue(IsFavoriteProperty, value);
		}

		public static BindableProperty IsFavoriteOperationInProgressProperty = BindableProperty.Create(
			nameof(IsFavoriteOperationInProgress), typeof(bool), typeof(FavoritesButton), false, BindingMode.TwoWay);

		public bool IsFavoriteOperationInProgress
		{
			get => (bool)GetValue(IsFavoriteOperationInProgressProperty);
			set => SetValue(IsFavoriteOperationInProgressProperty, value);
		}

		/// <summary>
		/// Unlike the other flags this one defaults to true, so marking stays allowed until a
		/// binding or setter turns it off.
		/// </summary>
		public static BindableProperty CanMarkAsFavoriteProperty = BindableProperty.Create(
			nameof(CanMarkAsFavorite), typeof(bool), typeof(FavoritesButton), true, BindingMode.TwoWay);

		public bool CanMarkAsFavorite
		{
			get => (bool)GetValue(CanMarkAsFavoriteProperty);
			set => SetValue(CanMarkAsFavoriteProperty, value);
		}

		/// <summary>
		/// Defaults to null until a command is bound or set.
		/// </summary>
		public static BindableProperty FavoriteCommandProperty = BindableProperty.Create(
			nameof(FavoriteCommand), typeof(ICommand), typeof(FavoritesButton), default(ICommand), BindingMode.TwoWay);

		public ICommand FavoriteCommand
		{
			get => (ICommand)GetValue(FavoriteCommandProperty);
			set => SetValue(FavoriteCommandProperty, value);
		}

		public static BindableProperty FavoriteCommandParameterProperty = BindableProperty.Create(
			nameof(FavoriteCommandParameter), typeof(object), typeof(FavoritesButton), default, BindingMode.TwoWay);

		public object FavoriteCommandParameter
		{
			get => GetValue(FavoriteCommandParameterProperty);
			set => SetValue(FavoriteCommandParameterProperty, value);
		}

		public static BindableProperty IsBookmarkProperty = BindableProperty.Create(
			nameof(IsBookmark), typeof(bool), typeof(FavoritesButton), false, BindingMode.TwoWay);

		public bool IsBookmark
		{
			get => (bool)GetValue(IsBookmarkProperty);
			set => SetValue(IsBookmarkProperty, value);
		}

		public FavoritesButton()
		{
			// Builds the view's content from its XAML, which the XamlCompilation attribute
			// compiles at build time.
			InitializeComponent();
		}
	}
}
