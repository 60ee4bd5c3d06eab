/*
 * Trigger action that halts the fade FadeOutTriggerAction starts, leaving opacity wherever the
 * fade had reached.
 */
using Xamarin.Forms;

namespace WeldeLor.Resources.TriggerActions
{
    public class StopFadeTriggerAction : TriggerAction<VisualElement>
    {
        protected override void Invoke(VisualElement view)
        {
            view.AbortAnimation("FadeVisualElement");
        }
    }
}
