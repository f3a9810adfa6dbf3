using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Something of a frame that holds beams in the model.
    /// </summary>
    public interface IBeamProvider<T> where T : Element
    {
        List<T> GetAllBeams(Document doc);
    }
}
