namespace EltaTo.CommonControls.UI {
    /// <summary>
    /// User skill level, Basic or Advanced.
    /// </summary>
    public enum UserProficiencyLevel {
        Basic,
        Advanced
    }
}
