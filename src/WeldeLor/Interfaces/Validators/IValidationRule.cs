using Xamarin.Forms.Internals;

namespace WeldeLor.Interfaces.Validators
{
    /// <summary>
    /// One check of a value; ValidationMessage is the error shown when Check fails.
    /// </summary>
    [Preserve(AllMembers = true)]
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }
}
