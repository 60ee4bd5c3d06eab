/*
 * Fades a visual element to half opacity and back over 1.4 seconds, looping until an animation
 * named BlinkingVisualElement is aborted on it.
 */
using Xamarin.Forms;

namespace WeldeLor.Resources.TriggerActions
{
    public class BlinkTriggerAction : TriggerAction<VisualElement>
    {
        protected override void Invoke(VisualElement sender)
        {
            var blinkAnimation = new Animation();

            var blinkFadeOutAnimation = new Animation(d => sender.Opacity = d, 1.0, 0.5, Easing.SpringOut);
            var blinkFadeInAnimation = new Animation(d => sender.Opacity = d, 0.5, 1.0, Easing.SpringIn);

            blinkAnimation.Add(0.0, 0.5, blinkFadeOutAnimation);
            blinkAnimation.Add(0.5, 1.0, blinkFadeInAnimation);

            // The repeat callback always returns true, so each 1400 ms cycle (700 ms down, 700 ms
            // up) restarts.
            blinkAnimation.Commit(sender, "BlinkingVisualElement", 16, 1400, null, null, () => true);
        }
    }
}
