/*
 * Defers building a radio's now-playing view until it is needed. Each property change removes its
 * name from PropertiesLeftToLoad. Once that list is empty, and also on every non-null
 * SelectedRadio, SelectedRadio_PropertyChanged checks whether this loader's radio (ViewModel) is
 * the selected one or a neighbour on either side in RadioIdsInOrder, with wraparound. A nearby
 * loader with no Content gets a new NowPlaylingView. A nearby loader that already has Content
 * keeps it, and any other loader has Content set to null.
 */
using Common.ViewModels.Radios;
using WeldeLor.ViewModels;
using WeldeLor.ViewModels.Radios;
using ReactiveUI;
using ReactiveUI.XamForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WeldeLor.Views.Radios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class NowPlayingViewLoader : ReactiveContentView<RadioViewModel?>
    {
        /// <summary>
        /// When ParentBindingContext becomes a RadiosPageViewModel, its radio ids are copied into a
        /// new list in RadioItems order. A null RadioItems gives an empty list, and a null or
        /// other-typed value leaves RadioIdsInOrder unchanged.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(NowPlayingViewLoader), null, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            NowPlayingViewLoader? nowPlayingViewLoader = bindable as NowPlayingViewLoader;

            if (nowPlayingViewLoader != null && newValue != null)
            {
                RadiosPageViewModel? radiosPageViewModel = newValue as RadiosPageViewModel;

                if (radiosPageViewModel != null)
                {
                    nowPlayingViewLoader.RadioIdsInOrder = radiosPageViewModel.RadioItems?.Select(p => p.Id).ToList() ?? new List<Guid>();
                }
            }
        });

        /// <summary>
        /// These layout values are copied into a NowPlaylingView only when one is built, so a later
        /// change reaches the screen only after the content is cleared and rebuilt.
        /// </summary>
        public static readonly BindableProperty CoverRowHeightProperty = BindableProperty.Create(nameof(CoverRowHeight), typeof(GridLength), typeof(NowPlayingViewLoader), GridLength.Auto, BindingMode.OneWay);
        public static readonly BindableProperty NowPlayingRowHeightProperty = BindableProperty.Create(nameof(NowPlayingRowHeight), typeof(GridLength), typeof(NowPlayingViewLoader), GridLength.Auto, BindingMode.OneWay);
        public static readonly BindableProperty CoverMarginProperty = BindableProperty.Create(nameof(CoverMargin), typeof(Thickness), typeof(NowPlayingViewLoader), null, BindingMode.OneWay);
        public static readonly BindableProperty NowPlayingMarginProperty = BindableProperty.Create(nameof(NowPlayingMargin), typeof(Thickness), typeof(NowPlayingViewLoader), null, BindingMode.OneWay);
        public static readonly BindableProperty BannerMarginProperty = BindableProperty.Create(nameof(BannerMargin), typeof(Thickness), typeof(NowPlayingViewLoader), null, BindingMode.OneWay);
        public static readonly BindableProperty BannerHeightProperty = BindableProperty.Create(nameof(BannerHeight), typeof(double), typeof(NowPlayingViewLoader), null, BindingMode.OneWay);
        public static readonly BindableProperty BannerWidthProperty = BindableProperty.Create(nameof(BannerWidth), typeof(double), typeof(NowPlayingViewLoader), null, BindingMode.OneWay);
        /// <summary>
        /// RadioIdUnderPlaying is passed to a new NowPlaylingView but is not in
        /// PropertiesLeftToLoad, so the first build does not wait for it.
        /// </summary>
        public static readonly BindableProperty RadioIdUnderPlayingProperty = BindableProperty.Create(nameof(RadioIdUnderPlaying), typeof(Guid), typeof(NowPlayingViewLoader), null, BindingMode.OneWay);
        /// <summary>
        /// Every non-null value runs the neighbour check directly, even while PropertiesLeftToLoad
        /// is not yet empty. A null value does not run it from here.
        /// </summary>
        public static readonly BindableProperty SelectedRadioProperty = BindableProperty.Create(nameof(SelectedRadio), typeof(RadioViewModel), typeof(NowPlayingViewLoader), null, BindingMode.TwoWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            NowPlayingViewLoader? nowPlayingViewLoader = bindable as NowPlayingViewLoader;

            if (nowPlayingViewLoader != null && newValue != null)
            {
                RadioViewModel? radioViewModel = newValue as RadioViewModel;

                if (radioViewModel != null)
                {
                    nowPlayingViewLoader.SelectedRadio_PropertyChanged(radioViewModel);
                }
            }
        });

        public object? ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public GridLength CoverRowHeight
        {
            get => (GridLength)GetValue(CoverRowHeightProperty);
            set => SetValue(CoverRowHeightProperty, value);
        }

        public GridLength NowPlayingRowHeight
        {
            get => (GridLength)GetValue(NowPlayingRowHeightProperty);
            set => SetValue(NowPlayingRowHeightProperty, value);
        }

        public Thickness CoverMargin
        {
            get => (Thickness)GetValue(CoverMarginProperty);
            set => SetValue(CoverMarginProperty, value);
        }

        public Thickness NowPlayingMargin
        {
            get => (Thickness)GetValue(NowPlayingMarginProperty);
            set => SetValue(NowPlayingMarginProperty, value);
        }

        public Thickness BannerMargin
        {
            get => (Thickness)GetValue(BannerMarginProperty);
            set => SetValue(BannerMarginProperty, value);
        }

        public double BannerHeight
        {
            get => (double)GetValue(BannerHeightProperty);
            set => SetValue(BannerHeightProperty, value);
        }

        public double BannerWidth
        {
            get => (double)GetValue(BannerWidthProperty);
            set => SetValue(BannerWidthProperty, value);
        }

        public Guid RadioIdUnderPlaying
        {
            get => (Guid)GetValue(RadioIdUnderPlayingProperty);
            set => SetValue(RadioIdUnderPlayingProperty, value);
        }

        public RadioViewModel? SelectedRadio
        {
            get => (RadioViewModel?)GetValue(SelectedRadioProperty);
            set => SetValue(SelectedRadioProperty, value);
        }

        /// <summary>
        /// Radio ids in display order, filled from ParentBindingContext and used to find the
        /// selected radio's neighbours.
        /// </summary>
        public List<Guid> RadioIdsInOrder { get; set; } = new List<Guid>();

        /// <summary>
        /// Names still waiting for a first PropertyChanged event. Once all ten are removed, every
        /// later property change reruns the neighbour check.
        /// </summary>
        public List<string> PropertiesLeftToLoad { get; set; } =
            new List<string> { nameof(ParentBindingContext), nameof(ViewModel), nameof(CoverRowHeight), nameof(NowPlayingRowHeight), nameof(CoverMargin), nameof(NowPlayingMargin), nameof(BannerMargin), nameof(BannerHeight), nameof(BannerWidth), nameof(SelectedRadio) };

        /// <summary>
        /// Subscribes to its own PropertyChanged so that each property set, including bindings
        /// applying their first values, counts toward PropertiesLeftToLoad.
        /// </summary>
        public NowPlayingViewLoader()
        {
            this.PropertyChanged += NowPlayingViewLoader_PropertyChanged;
        }

        ~NowPlayingViewLoader()
        {
            PropertyChanged -= NowPlayingViewLoader_PropertyChanged;
        }

        private void NowPlayingViewLoader_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The intention is to have SelectedRadio trigger the initial PropertyChanged (SetBindings) because we know we have set or loaded the properties before that.
            this.PropertiesLeftToLoad.Remove(e.PropertyName);

            // Remove does nothing for names not in the list or already removed. The count
            // therefore reaches zero only after each listed property has changed at least once,
            // and from then on this branch runs on every change.
            if (this.PropertiesLeftToLoad.Count == 0)
            {
                SelectedRadio_PropertyChanged(this.SelectedRadio);
            }
        }

        /// <summary>
        /// Decides on the main thread whether to build, keep or clear the content, then assigns
        /// Content after the await. It returns void, so callers do not wait for it.
        /// </summary>
        private async void SelectedRadio_PropertyChanged(RadioViewModel? selectedRadio)
        {
            NowPlaylingView nowPlaylingView = null;
            // Starts true, so any path that skips or fails the neighbour test ends with Content
            // set to null below.
            bool shouldRecreate = true;

            await Device.InvokeOnMainThreadAsync(() =>
            {
                // Runs on the main thread, as it reads bindable properties and Content and
                // constructs a view.
                if (selectedRadio != null && ViewModel != null)
                {
                    // IndexOf gives -1 when the selected id is missing, and then previousIndex
                    // becomes the last index and nextIndex becomes 0. With ids [A, B, C],
                    // selecting B gives previous 0 and next 2, and selecting A gives previous 2
                    // (C) and next 1.
                    int currentIndex = this.RadioIdsInOrder.IndexOf(selectedRadio.Id);
                    int previousIndex = currentIndex - 1 < 0 ? this.RadioIdsInOrder.Count - 1 : currentIndex - 1;
                    int nextIndex = currentIndex + 1 > this.RadioIdsInOrder.Count - 1 ? 0 : currentIndex + 1;

                    // True when this loader's radio is the selected one or directly beside it,
                    // with the first and last ids counted as neighbours.
                    if (selectedRadio.Id == ViewModel?.Id || this.RadioIdsInOrder[previousIndex] == ViewModel?.Id || this.RadioIdsInOrder[nextIndex] == ViewModel?.Id)
                    {
                        // This is a heavy method because of binding and recreation of view, so checking if the radios are around each other.

                        shouldRecreate = Content == null;

                        // An existing Content is kept as is, so the costly build runs only when a
                        // radio near the selection has no view yet.
                        if (shouldRecreate)
                        {
                            nowPlaylingView = new NowPlaylingView()
                            {
                                ParentBindingContext = this.ParentBindingContext,
                                BindingContext = this.BindingContext,
                                CoverRowHeight = this.CoverRowHeight,
                                NowPlayingRowHeight = this.NowPlayingRowHeight,
                                CoverMargin = this.CoverMargin,
                                NowPlayingMargin = this.NowPlayingMargin,
                                BannerMargin = this.BannerMargin,
                                BannerHeight = this.BannerHeight,
                                BannerWidth = this.BannerWidth,
                                RadioIdUnderPlaying = this.RadioIdUnderPlaying
                            };
                        }
                    }
                }
            });

            // Assigns the new view, or null when none was built, which drops the content of radios
            // far from the selection.
            if (shouldRecreate)
            {
                Content = nowPlaylingView;
            }
        }
    }
}
