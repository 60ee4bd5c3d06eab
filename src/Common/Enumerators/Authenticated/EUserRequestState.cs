namespace Common.Enumerators.Authenticated
{
    public enum EUserRequestState
    {
        /// <summary>
        /// The values are the page indexes of AuthenticationViewModel.SetPage: 1 is the login page.
        /// </summary>
        Enter = 1
    }
}
