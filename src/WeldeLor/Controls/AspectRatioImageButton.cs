/*
 * Makes an image button keep a fixed aspect ratio by setting its own height from the width it is
 * given and an original width and height pair. Each time layout allocates a size, OnSizeAllocated
 * scales OriginalHeight by the allocated width over OriginalWidth and writes the result to
 * HeightRequest. Changing either original dimension calls the same method with the current Width
 * and Height, so the height updates without waiting for a new layout pass.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Xamarin.Forms.Internals;
using FFImageLoading;

namespace WeldeLor.Controls
{
    [FFImageLoading.Preserve(AllMembers = true)]
    public class AspectRatioImageButton : ImageButton
    {
        /// <summary>
        /// Defaults to 1, like OriginalHeight, so an unset pair is a 1:1 ratio and the height
        /// follows the width.
        /// </summary>
        public static readonly BindableProperty OriginalWidthProperty = BindableProperty.Create(
            propertyName: nameof(OriginalWidth),
            returnType: typeof(double),
            declaringType: typeof(AspectRatioImageButton),
            defaultValue: (double)1,
            propertyChanged: propertyChanged,
            defaultBindingMode: BindingMode.OneWay);

        public double OriginalWidth
        {
            get => (double)GetValue(OriginalWidthProperty);
            set => SetValue(OriginalWidthProperty, value);
        }

        public static readonly BindableProperty OriginalHeightProperty = BindableProperty.Create(
            propertyName: nameof(OriginalHeight),
            returnType: typeof(double),
            declaringType: typeof(AspectRatioImageButton),
            defaultValue: (double)1,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: propertyChanged);
        
        public double OriginalHeight
        {
            get => (double)GetValue(OriginalHeightProperty);
            set => SetValue(OriginalHeightProperty, value);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Width and Height are -1 before the first layout, so the sizing is skipped until real
            // values exist.
            if (width > -1 && height > -1)
            {
                double ratio = width / OriginalWidth;
                double scaledHeight = ratio * OriginalHeight;
                double roundedHeigth = Math.Floor(scaledHeight);
                // Example: width 300, OriginalWidth 600 and OriginalHeight 400 give a ratio of 0.5
                // and a scaled height of 200, which stays 200 after Math.Floor, so HeightRequest
                // becomes 199.
                HeightRequest = (int) roundedHeigth - 1;
            }

            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// Shared change handler for both original dimensions; it reruns the sizing with the
        /// control's current size.
        /// </summary>
        static void propertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is AspectRatioImageButton control)
                control.OnSizeAllocated(control.Width, control.Height);
        }
    }
}
