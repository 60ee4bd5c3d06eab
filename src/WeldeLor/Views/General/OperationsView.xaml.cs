/*
 * Exposes a reusable content view's playback, favorite and share state as bindable properties, so
 * a containing page can bind booleans and commands into it. Each CLR property is a thin wrapper
 * over GetValue and SetValue on its static BindableProperty, so bindings, styles and direct sets
 * all share one stored slot. The booleans default to false with one-way binding, a source-to-view
 * flow. The commands and their parameters start unset. Play and shuffle each get a command, a
 * parameter and an enabled flag, while share and favorite get only a command.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationsView : ContentView
    {
        #region Bindable properties

        //Playing
        public static BindableProperty IsPlayingProperty =
            BindableProperty.Create(nameof(IsPlaying),
                                    typeof(bool),
                                    typeof(bool),
                                    false,
                                    BindingMode.OneWay);

        /// <summary>
        /// Reads from the bindable store rather than a backing field, so a value pushed by a
        /// binding is what the getter returns. The false default means the (bool) unboxing never
        /// meets null when nothing has been set.
        /// </summary>
        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }


        //Favorite 
        public static BindableProperty IsFavoriteProperty =
            BindableProperty.Create(nameof(IsFavorite),
                                    typeof(bool),
                                    typeof(bool),
                                    false,
                                    BindingMode.OneWay);

        public bool IsFavorite
        {
            get => (bool)GetValue(IsFavoriteProperty);
            set => SetValue(IsFavoriteProperty, value);
        }


        /// <summary>
        /// A third favorite flag, stored independently of IsFavorite and CanMarkAsFavorite. This
        /// class never combines or resets them, so the binding source must keep the three
        /// consistent.
        /// </summary>
        public static BindableProperty IsFavoriteOperationInProgressProperty =
            BindableProperty.Create(nameof(IsFavoriteOperationInProgress),
                                    typeof(bool),
                                    typeof(bool),
                                    false,
                                    BindingMode.OneWay);

        public bool IsFavoriteOperationInProgress
        {
            get => (bool)GetValue(IsFavoriteOperationInProgressProperty);
            set => SetValue(IsFavoriteOperationInProgressProperty, value);
        }

        public static BindableProperty CanMarkAsFavoriteProperty =
            BindableProperty.Create(nameof(CanMarkAsFavorite),
                                    typeof(bool),
                                    typeof(bool),
                                    false,
                                    BindingMode.OneWay);

        public bool CanMarkAsFavorite
        {
            get => (bool)GetValue(CanMarkAsFavoriteProperty);
            set => SetValue(CanMarkAsFavoriteProperty, value);
        }

        public static BindableProperty ShareCommandProperty =
            BindableProperty.Create(nameof(ShareCommand),
                                    typeof(object),
                                    typeof(ICommand));

        /// <summary>
        /// No default value is supplied, so until something is bound or set this returns null, and
        /// consumers must allow for a missing command.
        /// </summary>
        public ICommand ShareCommand
        {
            get => (ICommand)GetValue(ShareCommandProperty);
            set => SetValue(ShareCommandProperty, value);
        }

        public static BindableProperty PlayCommandProperty =
            BindableProperty.Create(nameof(PlayCommand),
                                    typeof(object),
                                    typeof(ICommand));

        public ICommand PlayCommand
        {
            get => (ICommand)GetValue(PlayCommandProperty);
            set => SetValue(PlayCommandProperty, value);
        }

        public static BindableProperty PlayCommandParameterProperty =
            BindableProperty.Create(nameof(PlayCommandParameter),
                                    typeof(object),
                                    typeof(object));

        /// <summary>
        /// Returned without a cast, so any object, including null, passes through unchanged to
        /// whatever consumes the play command.
        /// </summary>
        public object PlayCommandParameter
        {
            get => GetValue(PlayCommandParameterProperty);
            set => SetValue(PlayCommandParameterProperty, value);
        }

        public static BindableProperty PlayShuffleCommandProperty =
          BindableProperty.Create(nameof(PlayShuffleCommand),
                                  typeof(object),
                                  typeof(ICommand));

        public ICommand PlayShuffleCommand
        {
            get => (ICommand)GetValue(PlayShuffleCommandProperty);
            set => SetValue(PlayShuffleCommandProperty, value);
        }

        public static BindableProperty PlayShuffleCommandParameterProperty =
            BindableProperty.Create(nameof(PlayShuffleCommandParameter),
                                    typeof(object),
                                    typeof(object));

        /// <summary>
        /// Kept separate from PlayCommandParameter, so shuffle and normal play can receive
        /// different arguments. It reads as null when unset.
        /// </summary>
        public object PlayShuffleCommandParameter
        {
            get => GetValue(PlayShuffleCommandParameterProperty);
            set => SetValue(PlayShuffleCommandParameterProperty, value);
        }

        public static BindableProperty FavoriteCommandProperty =
            BindableProperty.Create(nameof(FavoriteCommand),
                                    typeof(object),
                                    typeof(ICommand));

        /// <summary>
        /// Unlike play and shuffle, favorite and share have no parameter property here, so this
        /// class supplies no argument for their commands.
        /// </summary>
        public ICommand FavoriteCommand
        {
            get => (ICommand)GetValue(FavoriteCommandProperty);
            set => SetValue(FavoriteCommandProperty, value);
        }

        public static BindableProperty IsPlayCommandEnabledProperty =
          BindableProperty.Create(nameof(IsPlayCommandEnabled),
                                  typeof(bool),
                                  typeof(bool),
								  defaultValue: false,
								  BindingMode.OneWay);

        /// <summary>
        /// Stored as its own property rather than derived from PlayCommand's CanExecute. The flag
        /// changes only when its binding or a setter changes it.
        /// </summary>
        public bool IsPlayCommandEnabled
        {
            get => (bool)GetValue(IsPlayCommandEnabledProperty);
            set => SetValue(IsPlayCommandEnabledProperty, value);
        }

        public static BindableProperty IsPlayShuffleCommandEnabledProperty =
            BindableProperty.Create(nameof(IsPlayShuffleCommandEnabled),
                                    typeof(bool),
                                    typeof(bool),
                                    defaultValue: false,
                                    BindingMode.OneWay);

        public bool IsPlayShuffleCommandEnabled
        {
            get => (bool)GetValue(IsPlayShuffleCommandEnabledProperty);
            set => SetValue(IsPlayShuffleCommandEnabledProperty, value);
        }
        #endregion

        public OperationsView()
        {
            // Builds the visual tree from the view's XAML, which the XamlCompilation attribute
            // compiles at build time. It must run before any named child elements are used.
            InitializeComponent();
        }
    }
}
