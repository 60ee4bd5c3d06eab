/*
 * Post types with fixed values: News is 0 and Marketing is 1.
 */
namespace Common.Enumerators.WordPress
{
    public enum EPostType
    {
        News = 0,

        Marketing = 1
    }
}
