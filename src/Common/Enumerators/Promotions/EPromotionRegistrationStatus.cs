/*
 * Promotion registration results numbered 0 to 6; None, at 0, is the default.
 */
namespace Common.Enumerators.Promotions
{
    public enum EPromotionRegistrationStatus
    {
        None,

        Validated,

        Registered,

        Error,

        FullNameInvalid,

        EmailAddressInvalid,

        AlreadyRegistered
    }
}
