/*
 * Trigger action that fades an element from its current opacity to zero over 300 ms, restarting
 * any fade already running under the same name.
 */
using Xamarin.Forms;
namespace WeldeLor.Resources.TriggerActions
{
    public class FadeOutTriggerAction : TriggerAction<VisualElement>
    {
        protected override void Invoke(VisualElement sender)
        {
            sender.AbortAnimation("FadeVisualElement");

            var animation = new Animation();
            var fadeOutAnimation = new Animation(d => sender.Opacity = d, sender.Opacity, 0, Easing.SpringOut);
            animation.Add(0, 1, fadeOutAnimation);

            // The 16 ms step gives about 60 frames a second, and the repeat callback returning
            // false runs the fade once.
            animation.Commit(sender, "FadeVisualElement", 16, 300, null, null, () => false);
        }
    }
}
