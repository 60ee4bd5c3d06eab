/*
 * Gender values where None is -1, so the zero default is Male.
 */
namespace Common.Enumerators.User
{
    public enum EUserGender
    {
        None = -1,

        Male,

        Female,
    }
}
