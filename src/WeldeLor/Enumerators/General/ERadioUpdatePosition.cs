namespace WeldeLor.Enumerators.General
{
    public enum ERadioUpdatePosition
    {
        /// <summary>
        /// The now-playing Position of a track: 0 is the one on air, negative ones are before it,
        /// positive ones after it.
        /// </summary>
        Earlier = -2,

        Previous = -1,

        Current = 0,

        Next = 1,

        Later = 2
    }
}
