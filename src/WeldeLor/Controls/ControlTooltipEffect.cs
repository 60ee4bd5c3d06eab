/*
 * A routing effect that resolves to the platform effect registered as "WeldeLor.TooltipEffect".
 */
using Xamarin.Forms;

namespace WeldeLor.Controls
{
    public class ControlTooltipEffect : RoutingEffect
    {
        public ControlTooltipEffect() : base($"WeldeLor.TooltipEffect")
        {
        }
    }
}
