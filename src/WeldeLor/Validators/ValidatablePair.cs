using WeldeLor.Interfaces.Validators;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Validators
{
    [Preserve(AllMembers = true)]
    public class ValidatablePair<T> : IValidatable<ValidatablePair<T>>, System.ComponentModel.INotifyPropertyChanged
    {
        private bool isValid = true;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public List<IValidationRule<ValidatablePair<T>>> Validations { get; } = new List<IValidationRule<ValidatablePair<T>>>();

        public List<string> Errors { get; private set; } = new List<string>();

        public ValidatableObject<T> Item1 { get; set; } = new ValidatableObject<T>();

        public ValidatableObject<T> Item2 { get; set; } = new ValidatableObject<T>();

        public bool IsValid { get => isValid; set { isValid = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// The implementation has to run the specified validation rules (on the Item1 and Item2)
        /// against the Value and update the Errors property with the validation failures.
        /// </summary>
        public bool Validate()
        {
            // Both must be valid in order to call additional validators (Validations)
            bool item1Valid = Item1.Validate();
            bool item2Valid = Item2.Validate();

            if (item1Valid && item2Valid)
            {
                Errors.Clear();
                // The pair's own rules run only when both items pass, so they can assume each item
                // is valid on its own.
                var errors = Validations.Where(v => !v.Check(this)).Select(v => v.ValidationMessage);

                Errors = errors.ToList();

                // Pair-level errors are put on Item2, so the view shows them under the second
                // field.
                Item2.Errors = new List<string>(Errors);
                Item2.IsValid = !Errors.Any();
            }

            // That's what determines if the validation was a success or not
            IsValid = !Item1.Errors.Any() && !Item2.Errors.Any();

            return IsValid;
        }

        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}	//end of namespace
