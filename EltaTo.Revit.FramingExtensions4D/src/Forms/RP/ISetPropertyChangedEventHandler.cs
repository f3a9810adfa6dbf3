using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// A parameter group that hands a change handler on to the parameters it holds.
    /// </summary>
    public interface ISetPropertyChangedEventHandler
    {
        void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler);
    }
}
