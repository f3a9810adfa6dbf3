namespace EltaTo.CommonControls.UI {
    /// <summary>
    /// User skill level: Basic, Advanced or Professional; Notice and Beginner see fewer options.
    /// </summary>
    public enum UserProficiencyLevel {
        Basic,
        Advanced,
        Professional,
        Notice,
        Beginner
    }
}
