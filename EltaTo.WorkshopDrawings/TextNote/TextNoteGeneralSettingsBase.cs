namespace EltaTo.WorkshopDrawings.TextNote
{
    /// <summary>
    /// Base of the settings that carry the text notes of dimensions (the dimensioning priorities
    /// of smart assemblies).
    /// </summary>
    public abstract class TextNoteGeneralSettingsBase
    {
    }
}
