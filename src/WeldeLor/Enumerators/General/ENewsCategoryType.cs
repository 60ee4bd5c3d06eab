namespace WeldeLor.Enumerators.General
{
    public enum ENewsCategoryType
    {
        /// <summary>
        /// The row of news categories that a NewsCategoryRequest asks for: the first and the second
        /// row of the news home.
        /// </summary>
        Home = 1,

        Home_SpecialCategories = 2
    }
}
