/*
 * Holds a nullable date and a list of date rules, and raises PropertyChanged on every property set
 * so bindings can show its state. Validate runs every rule, collects the messages of the failing
 * ones into Errors and sets IsValid from whether any failed. While CleanOnChange is on, assigning
 * Value resets IsValid to true but leaves Errors as they were.
 */
using WeldeLor.Interfaces.Validators;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace WeldeLor.Validators
{
    [Preserve(AllMembers = true)]
    public class ValidatableDate : IValidatable<DateTime>, System.ComponentModel.INotifyPropertyChanged
    {
        private bool isValid = true;
        private DateTime? value;

        private List<string> errors = new List<string>();
        private bool cleanOnChange = true;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public List<IValidationRule<DateTime>> Validations { get; } = new List<IValidationRule<DateTime>>();

        public List<string> Errors { get => errors; private set { errors = value; NotifyPropertyChanged(); } }

        public bool CleanOnChange { get => cleanOnChange; set { cleanOnChange = value; NotifyPropertyChanged(); } }

        public DateTime? Value { get => value; set { this.value = value; NotifyPropertyChanged(); if (CleanOnChange) IsValid = true; } }

        public bool IsValid { get => isValid; set { isValid = value; NotifyPropertyChanged(); } }

        public virtual bool Validate()
        {
            // The old list is emptied in place before being replaced, so anything still holding it
            // also sees no errors.
            Errors.Clear();

            // Also save the validation results if any
            var errors = Validations.Where(v => v.Check(Value ?? DateTime.MinValue) == false).Select(v => v.ValidationMessage);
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
