/*
 * Shows remote images at a pixel size matched to the control's layout. When SourceToOptimize
 * changes or the control is resized, UpdateImageSourceAsync routes the source. Non-URI sources and
 * file or resource URIs are assigned to Source as they are, and any other URI goes to
 * SetImageSourceAsync. That method scales the layout size by display density, builds a resized URL
 * with GetOptimizedImageUrl and looks up its MD5 key in FFImageLoading's disk cache, showing the
 * cached stream on a hit and loading the URL on a miss. sourceVersion is bumped on each update so
 * that a lookup finishing after a newer update drops its result.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FFImageLoading;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using WeldeLor.Constants;
using WeldeLor.ViewModels.General;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WeldeLor.Controls
{
    public class OptimizedCachedImage : CachedImage
    {
        /// <summary>
        /// Changes update at once with the current Width and Height; before the first layout these
        /// are not positive, so Source stays cleared until OnSizeAllocated runs.
        /// </summary>
        public static readonly BindableProperty SourceToOptimizeProperty =
            BindableProperty.Create(nameof(SourceToOptimize), typeof(ImageSource), typeof(OptimizedCachedImage),
                propertyChanged: OnSourceToOptimizeChangedAsync, defaultBindingMode: BindingMode.OneWay);

        public ImageSource SourceToOptimize
        {
            get => (ImageSource)GetValue(SourceToOptimizeProperty);
            set => SetValue(SourceToOptimizeProperty, value);
        }

        private static async void OnSourceToOptimizeChangedAsync(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is OptimizedCachedImage image)
                await image.UpdateImageSourceAsync(image.Width, image.Height, (ImageSource)newValue);
        }

        /// <summary>
        /// Each size allocation re-runs the update, so the requested pixel size follows the current
        /// layout, and the disk-cache lookup repeats too.
        /// </summary>
        protected override async void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            await UpdateImageSourceAsync(width, height, SourceToOptimize);
        }

        /// <summary>
        /// Update counter compared across the awaited cache lookup in SetImageSourceAsync.
        /// </summary>
        private int sourceVersion;

        private async Task UpdateImageSourceAsync(double width, double height, ImageSource value)
        {
            // Bumped before any branch, so even an update that sets Source right away invalidates
            // a lookup that is still in flight.
            sourceVersion++;
            if (value is UriImageSource uriImageSource &&
                uriImageSource.Uri?.OriginalString != null)
            {
                bool skip = false;
                if (uriImageSource.Uri.Scheme.Equals("file", StringComparison.OrdinalIgnoreCase))
                {
                    this.Source = value;
                    skip = true;
                }

                if (uriImageSource.Uri.Scheme.Equals("resource", StringComparison.OrdinalIgnoreCase))
                {
                    this.Source = value;
                    skip = true;
                }

                if (!skip)
                    await SetImageSourceAsync(width, height, uriImageSource.Uri);
            }
            else
                this.Source = value;
        }

        private async Task SetImageSourceAsync(double width, double height, Uri uri)
        {
            // A non-positive size cannot form a resized URL, so the image is blanked rather than
            // requested at zero size.
            if (width <= 0 || height <= 0)
            {
                this.Source = null;
                return;
            }

            // Converts layout units to pixels, e.g. 100x50 at density 2 becomes 200x100.
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            width *= displayInfo.Density;
            height *= displayInfo.Density;

            var optimizedImageUri = GetOptimizedImageUrl(width, height, uri.ToString());
            var cacheKey = ImageService.Instance.Config.MD5Helper.MD5(optimizedImageUri);

            var version = sourceVersion;
            var imageStream = await ImageService.Instance.Config.DiskCache.TryGetStreamAsync(cacheKey);
            // A newer update ran during the await, so this stale stream is disposed instead of
            // overwriting the newer Source.
            if (version != sourceVersion)
            {
                imageStream?.Dispose();
                return;
            }
            if (imageStream != null)
            {
                // The factory closes over this one stream, so each call to it returns the same
                // instance.
                this.Source = ImageSource.FromStream(() => imageStream);
                return;
            }

            this.Source = ImageSource.FromUri(new Uri(optimizedImageUri));
        }

        public static string GetOptimizedImageUrl(double widthInPixel, double heightInPixel, string imagePath)
        {
            if (imagePath == null)
                return null;

            // An already resized URL is returned unchanged so it is not wrapped a second time.
            if (imagePath.StartsWith(ConstantsSystem.optimoleHandler))
                return imagePath;

            // Arguments fill the format in order: width and height rounded half away from zero
            // (199.5 becomes 200), quality 100 for paths ending in "png" in any case and the JPG
            // quality constant otherwise, then an empty string, then the original path.
            return string.Format(ConstantsSystem.optimoleHandler,
                Math.Round(widthInPixel, 0, MidpointRounding.AwayFromZero),
                Math.Round(heightInPixel, 0, MidpointRounding.AwayFromZero),
                imagePath.EndsWith("png", StringComparison.InvariantCultureIgnoreCase)
                    ? 100
                    : ConstantsSystem.optimoleJPGQualityInPercentage,
                Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == "macOS" ? string.Empty : string.Empty,
                imagePath);
        }
    }
}
