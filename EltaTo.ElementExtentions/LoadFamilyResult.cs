namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// How loading a family file ended.
    /// </summary>
    public enum LoadFamilyResult
    {
        NotLoaded,

        /// <summary>
        /// The family was loaded from its file; parameters it shares with a family of the same
        /// name already in the document take the file's values when overwriting was asked for.
        /// </summary>
        LoadedByFamilyWithSameParametersOverwritten
    }
}
