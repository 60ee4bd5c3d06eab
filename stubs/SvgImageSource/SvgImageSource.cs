// Stand-in for SvgImageSource (Xamarin.Forms.Svg): a stream ImageSource that keeps the SVG resource
// name, its size and colour, and opens the resource from the registered assemblies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Svg
{
    /// <summary>
    /// Source is the SVG's file name (e.g. "Checkmark.svg"); the image's stream is the embedded
    /// resource of a registered assembly whose name ends with "." + Source, or null when none has it.
    /// </summary>
    public class SvgImageSource : StreamImageSource
    {
        private static readonly List<Assembly> assemblies = new List<Assembly>();

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(string), typeof(SvgImageSource), null,
            propertyChanged: (b, o, n) => ((SvgImageSource)b).OnSourceChanged());

        public static readonly BindableProperty WidthProperty = BindableProperty.Create(
            nameof(Width), typeof(double), typeof(SvgImageSource), 0d);

        public static readonly BindableProperty HeightProperty = BindableProperty.Create(
            nameof(Height), typeof(double), typeof(SvgImageSource), 0d);

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color), typeof(Color), typeof(SvgImageSource), default(Color));

        public SvgImageSource()
        {
            Stream = OpenAsync;
        }

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }

        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        /// <summary>Registers the given assembly, or the calling one, as holding SVG resources.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterAssembly(Assembly assembly = null)
        {
            assembly ??= Assembly.GetCallingAssembly();
            lock (assemblies)
            {
                if (!assemblies.Contains(assembly))
                    assemblies.Add(assembly);
            }
        }

        public static ImageSource FromSvg(string resource, Color color = default)
            => new SvgImageSource { Source = resource, Color = color };

        private (Assembly assembly, string name)? Find()
        {
            var source = Source;
            if (string.IsNullOrEmpty(source))
                return null;
            lock (assemblies)
            {
                foreach (var assembly in assemblies)
                {
                    var name = assembly.GetManifestResourceNames().FirstOrDefault(n =>
                        n.Equals(source, StringComparison.OrdinalIgnoreCase) ||
                        n.EndsWith("." + source, StringComparison.OrdinalIgnoreCase));
                    if (name != null)
                        return (assembly, name);
                }
            }
            return null;
        }

        private Task<Stream> OpenAsync(CancellationToken token)
        {
            var found = Find();
            return Task.FromResult(found?.assembly.GetManifestResourceStream(found.Value.name));
        }
    }
}
