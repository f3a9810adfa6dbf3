namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A piece of a frame with the curve its members are laid on.
    /// </summary>
    public interface IProfileCurve
    {
        ProfileCurve ProfileCurve { get; }
    }
}
