using Syncfusion.SfRotator.XForms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Behaviors.OnBoarding
{
    /// <summary>
    /// The onboarding rotator's behaviour; it keeps the rotator's binding context (BehaviorBase).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SfRotatorBehavior : BehaviorBase<SfRotator>
    {
    }
}
