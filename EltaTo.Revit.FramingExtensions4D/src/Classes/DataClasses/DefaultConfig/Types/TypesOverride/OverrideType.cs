namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    /// <summary>
    /// How the types of a framing configuration are overridden: one type for all members, or a
    /// type for each kind of member.
    /// </summary>
    public enum OverrideType
    {
        Global,
        ByMemberType
    }
}
