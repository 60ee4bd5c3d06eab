// Stand-in for FFImageLoading's transformations: each names itself by a Key built from its settings
// (there is no bitmap to transform without a device).
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    using FFImageLoading.Work;

    public class BlurredTransformation : ITransformation
    {
        public BlurredTransformation()
        {
        }

        public BlurredTransformation(double radius) => Radius = radius;

        public double Radius { get; set; } = 20d;

        public string Key => $"BlurredTransformation,radius={Radius}";
    }

    public class GrayscaleTransformation : ITransformation
    {
        public string Key => "GrayscaleTransformation";
    }
}
