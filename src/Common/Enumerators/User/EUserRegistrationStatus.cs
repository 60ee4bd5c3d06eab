/*
 * Registration results numbered 0 to 7; Error, at 0, is the default.
 */
namespace Common.Enumerators.User
{
    public enum EUserRegistrationStatus
    {
        Error,

        Validated,

        Registered,

        NameInvalid,

        EmailAddressInvalid,

        AlreadyRegistered,

        PasswordInvalid,

        Unknown
    }
}
