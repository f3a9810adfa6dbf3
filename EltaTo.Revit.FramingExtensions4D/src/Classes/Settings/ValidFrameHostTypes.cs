using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Settings
{
    /// <summary>
    /// The classes of the elements that carry a frame: walls, floors and ceilings, and roofs.
    /// </summary>
    public static class ValidFrameHostTypes
    {
        public static List<Type> GetValidFrameHostTypes()
        {
            return new List<Type> { typeof(Wall), typeof(CeilingAndFloor), typeof(RoofBase) };
        }
    }
}
