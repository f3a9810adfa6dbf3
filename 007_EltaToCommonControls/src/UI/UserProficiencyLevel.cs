namespace EltaTo.CommonControls.UI {
    /// <summary>
    /// User skill level: Basic, Advanced or Professional.
    /// </summary>
    public enum UserProficiencyLevel {
        Basic,
        Advanced,
        Professional
    }
}
