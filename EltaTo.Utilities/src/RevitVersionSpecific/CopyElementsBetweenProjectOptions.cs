namespace EltaTo.Utilities.RevitVersionSpecific
{
    /// <summary>
    /// What is done when elements copied from a template project bring types whose names the
    /// project already holds: the project's types are kept, or the copy is abandoned.
    /// </summary>
    public enum CopyElementsBetweenProjectOptions
    {
        UseDestinationTypes,
        Abort
    }
}
