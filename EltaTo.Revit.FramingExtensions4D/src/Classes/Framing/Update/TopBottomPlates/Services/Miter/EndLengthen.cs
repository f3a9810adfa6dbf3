/*
 * Holds the plane at which a plate end is cut or extended, together with how that plane was
 * obtained and an optional set of serialized settings. The constructors either take the plane
 * directly or build it from a normal and an origin.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class EndLengthen
    {
        public EndLengthenType LengthenType;

        public AdditionalSerializableSettingsBase Settings
        {
            get;
            set;
        }

        public readonly Plane Plane;

        public EndLengthen(Plane plane, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile)
        {
            Plane = plane;
            LengthenType = lengthenType;
        }

        public EndLengthen(XYZ normal, XYZ origin, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile)
        {
            Plane = Plane.CreateByNormalAndOrigin(normal, origin);
            LengthenType = lengthenType;
        }

        /// <summary>
        /// Always returns a new instance whose plane passes through origin moved distance units
        /// along normal, marked as lengthened by other elements; for example, origin (0,0,0),
        /// normal (1,0,0) and distance 2 give a plane through (2,0,0) facing +X.
        /// </summary>
        public static EndLengthen CreateOrSetToPoint(EndLengthen endLengthen, XYZ origin, XYZ normal, double distance)
        {
            return new EndLengthen(normal, origin + normal * distance, EndLengthenType.ExternallyLengthenedByOtherElements);
        }

        /// <summary>
        /// Settings is created on the first write, so instances that never store a setting keep it
        /// null.
        /// </summary>
        public void SetSetting<T>(string key, T value)
        {
            if (Settings == null)
            {
                Settings = new AdditionalSerializableSettingsBase();
            }
            Settings.SetSerializedSetting(key, value);
        }
    }
}
