using WeldeLor.Interfaces.Validators;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Validators
{
    /// <summary>
    /// A value that can validate itself against multiple validation rules.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ValidatableObject<T> : IValidatable<T>, System.ComponentModel.INotifyPropertyChanged
    {
        private bool isValid = true;
        private T value;

        private List<string> errors = new List<string>();
        private bool cleanOnChange = true;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        /// <summary>
        /// Contains all the validation error messages (if any error found during the validation process).
        /// </summary>
        public List<string> Errors { get => errors; set { errors = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// If True, then when manually changing the Value then the IsValid will immediately be returned to True (so the command such as Save can be enabled again).
        /// </summary>
        public bool CleanOnChange { get => cleanOnChange; set { cleanOnChange = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// The value that has to be validated by the validation rules in IValidationRule.
        /// </summary>
        public T Value { get => value; set { this.value = value; NotifyPropertyChanged(); if (CleanOnChange) IsValid = true; } }

        /// <summary>
        /// Returns False if any of the validations were unsuccessful.
        /// </summary>
        public bool IsValid { get => isValid; set { isValid = value; NotifyPropertyChanged(); } }

        /// <summary>
        /// The implementation has to run the specified validation rules
        /// against the Value and update the Errors property with the validation failures.
        /// </summary>
        public virtual bool Validate()
        {
            // The old list is cleared in case something still holds a reference to it.
            Errors.Clear();

            // Also save the validation results if any
            var errors = Validations.Where(v => v.Check(Value) == false).Select(v => v.ValidationMessage);
            // Replacing the list raises PropertyChanged. Clearing it in place, as the line above
            // does, raises nothing.
            Errors = errors.ToList() ?? new List<string>();

            // That's what determines if the validation was a success or not
            IsValid = Errors.Any() == false;

            return IsValid;
        }

        /// <summary>
        /// This just makes debugging easier
        /// </summary>
        public override string ToString()
        {
            return $"{Value}";
        }

        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
