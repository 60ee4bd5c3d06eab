/*
 * A routing effect resolved by the id "WeldeLor.LabelShadowEffect" that carries shadow settings
 * for the platform effect.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Controls
{
    [Preserve(AllMembers = true)]
    public class LabelShadowEffect : RoutingEffect
    {
        public LabelShadowEffect() : base("WeldeLor.LabelShadowEffect") { }

        /// <summary>
        /// These are plain properties with no change notification.
        /// </summary>
        public float Radius { get; set; }
        public Color Color { get; set; }
        public float DistanceX { get; set; }
        public float DistanceY { get; set; }

    }
}
