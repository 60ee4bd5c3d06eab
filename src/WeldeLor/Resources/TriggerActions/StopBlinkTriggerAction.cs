/*
 * Trigger action that cancels an element's blinking animation and shows it fully.
 */
using Xamarin.Forms;

namespace WeldeLor.Resources.TriggerActions
{
    public class StopBlinkTriggerAction : TriggerAction<VisualElement>
    {
        protected override void Invoke(VisualElement view)
        {
            view.AbortAnimation("BlinkingVisualElement");
            // Blinking may stop mid-cycle at partial opacity.
            view.Opacity = 1;
        }
    }
}
