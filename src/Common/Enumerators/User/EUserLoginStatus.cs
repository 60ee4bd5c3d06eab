/*
 * Login results numbered 0 to 5; NotFound is 0, so it is the default.
 */
namespace Common.Enumerators.User
{
    public enum EUserLoginStatus
    {
        NotFound,

        Success,

        WrongPassword,

        Disabled,

        NotConfirmed,

        Unknown
    }
}
