/*
 * Model for one onboarding item, holding an image path, header and body text, and a view for the
 * rotator.
 */
using System;
using Xamarin.Forms;

namespace WeldeLor.Models.OnBoarding
{
    [global::Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    public class OnBoardingItemModel
    {
        public String ImagePath { get; set; }

        public String Header { get; set; }

        public String Content { get; set; }

        public View RotatorView { get; set; }
    }
}
