using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// A step that brings a frame's members up to date; false when it could not.
    /// </summary>
    public interface IFrameUpdate
    {
        bool Update(TotalFrame frame);
    }
}
