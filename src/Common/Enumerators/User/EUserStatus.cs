/*
 * User status: Inactive is 0 and the default, Active is 1 and Disabled is 2.
 */
namespace Common.Enumerators.User
{
    public enum EUserStatus
    {
        Inactive,

        Active,

        Disabled
    }
}
