// Stand-in for SkiaSharp.Views.Forms' SKCanvasView: InvalidateSurface raises PaintSurface with an
// SKSurface of the view's size.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        public SKSize CanvasSize { get; private set; }

        public void InvalidateSurface()
        {
            int width = (int)Math.Max(1, Math.Round(Width > 0 ? Width : WidthRequest));
            int height = (int)Math.Max(1, Math.Round(Height > 0 ? Height : HeightRequest));
            var info = new SKImageInfo(width, height);
            CanvasSize = new SKSize(width, height);
            using var surface = SKSurface.Create(info);
            OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);
    }
}
