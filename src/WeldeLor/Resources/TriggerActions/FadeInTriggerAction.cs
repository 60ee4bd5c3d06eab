/*
 * Raises a visual element's opacity from its current value to 1.0 over 300 milliseconds, running
 * once.
 */
using Xamarin.Forms;

namespace WeldeLor.Resources.TriggerActions
{
    public class FadeInTriggerAction : TriggerAction<VisualElement>
    {
        protected override void Invoke(VisualElement sender)
        {
            // Aborting first keeps an earlier fade under the same name from competing with this
            // one.
            sender.AbortAnimation("FadeVisualElement");

            var fadeAnimation = new Animation();

            var fadeInAnimation = new Animation(d => sender.Opacity = d, sender.Opacity, 1.0, Easing.SpringIn);

            fadeAnimation.Add(0.0, 1.0, fadeInAnimation);

            fadeAnimation.Commit(sender, "FadeVisualElement", 16, 300, null, null, () => false);
        }
    }
}
