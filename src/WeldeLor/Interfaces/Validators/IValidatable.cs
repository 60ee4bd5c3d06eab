using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Validators
{
    /// <summary>
    /// A value with its validation rules; Validate runs them and fills Errors and IsValid.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IValidatable<T>
    {
        List<IValidationRule<T>> Validations { get; }

        List<string> Errors { get; }

        bool IsValid { get; set; }

        bool Validate();
    }
}
