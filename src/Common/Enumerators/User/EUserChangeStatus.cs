/*
 * User change results numbered 0 to 5; Error, at 0, is the default.
 */
namespace Common.Enumerators.User
{
    public enum EUserChangeStatus
    {
        Error,

        Success,

        EmailAddressInvalid,

        PasswordInvalid,

        RequestNotFound,

        Unknown
    }
}
