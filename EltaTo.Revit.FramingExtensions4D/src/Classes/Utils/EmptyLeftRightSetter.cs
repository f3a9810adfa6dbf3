/*
 * Implements ILeftRightSetter with both methods empty, so joins passed through it leave the
 * segments' end and T-connection flags unchanged.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public class EmptyLeftRightSetter : ILeftRightSetter
    {
        public void CurrentIsPerpendicularSetNext<T>(T current, T next)where T : DataClasses.Profile.ProfileSegment
        {
           
        }
        public void NextIsPerpendicularSetCurrent<T>(T current, T next) where T : DataClasses.Profile.ProfileSegment
        {
        }

    }
}
