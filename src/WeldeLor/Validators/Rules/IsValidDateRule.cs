/*
 * Checks that a date lies strictly between Minimum and Maximum, which default to the full DateTime
 * range.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ReactiveUI;
using WeldeLor.Interfaces.Validators;

namespace WeldeLor.Validators.Rules
{
    [Preserve(AllMembers = true)]
    public class IsValidDateRule : IValidationRule<DateTime>
    {
        public string ValidationMessage { get; set; }

        #region Properties

        public DateTime Minimum { get; set; } = DateTime.MinValue;

        public DateTime Maximum { get; set; } = DateTime.MaxValue;

        #endregion

        #region Methods

        public bool Check(DateTime value)
        {
            try
            {
                // Both bounds are exclusive, so a value equal to Minimum or Maximum fails,
                // including DateTime.MinValue under the defaults.
                if (value > Minimum && value < Maximum)
                {
                    return true;
                }

                // Thrown only to reach the catch below, which turns it into false.
                throw new ArgumentOutOfRangeException("DateTime");
            }
            catch
            {
                return false;
            }
        }

        #endregion

    }
}
