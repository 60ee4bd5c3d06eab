/*
 * A Grid-based item view for podcast audio that exposes three untyped bindable properties,
 * ParentBindingContext, ParentElement and ChildElement, so outside objects can be bound into it;
 * the constructor builds its visual tree from the compiled XAML.
 */
using Common.ViewModels.Podcast;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Work;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Podcasts
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PodcastListItemAudioView : Grid
    {
        /// <summary>
        /// Typed as object with a null default and one-way mode, so any value flows from the
        /// binding source into the view, but values set here are not pushed back to the source.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(PodcastListItemAudioView), null, BindingMode.OneWay);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public static BindableProperty ParentElementProperty = BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(PodcastListItemAudioView), null, BindingMode.OneWay);

        public object ParentElement
        {
            get => GetValue(ParentElementProperty);
            set => SetValue(ParentElementProperty, value);
        }

        public static BindableProperty ChildElementProperty = BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(PodcastListItemAudioView), null, BindingMode.OneWay);

        public object ChildElement
        {
            get => GetValue(ChildElementProperty);
            set => SetValue(ChildElementProperty, value);
        }

        /// <summary>
        /// InitializeComponent creates the children declared in the XAML markup; without it the
        /// grid stays empty.
        /// </summary>
        public PodcastListItemAudioView()
        {
            InitializeComponent();
        }
    }
}
