/*
 * Holds Location counterparts of the direction helpers plus a filter. IsLocationAllowed accepts
 * every location unless the global tool type is MEP hangers. In that case, fabrication-part hosts
 * get only top/bottom locations. Other hosts need a height-point, height-line or side rule
 * combined with a top/bottom or left/right location. The family predicates and the expansion
 * method mirror ConnectionDirectionExtensions.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class LocationEnumUtils
    {
        public static bool IsLocationAllowed(Location locationEnum, SDRule rule, BuiltInCategory bicOfHost)
        {
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                if (SmartDetailSupportedCategories.IfFabricationParts(bicOfHost))
                    return locationEnum.IsTopBottomFull();


                // For example, a side rule with Left passes. A side rule with Start fails, and so
                // does any other rule type with any location.
                return (rule.IsHeightPointRule() || rule.IsHeightLineRule() || rule.IsSideRule()) &&
                       (locationEnum.IsTopBottomFull() || locationEnum.IsLeftRightFull());
            }
            
            return true;
        }

        public static bool IsDoubleSidedLocation(this Location enu)
        {
            return enu == Location.LeftAndRight || enu == Location.TopAndBottom || enu == Location.StartAndEnd ;
        }

        public static bool IsLeftRightFull(this Location enu)
        {
            return enu == Location.LeftAndRight || enu == Location.Left || enu == Location.Right;
        }

        public static bool IsTopBottomFull(this Location enu)
        {
            return enu == Location.TopAndBottom || enu == Location.Top || enu == Location.Bottom;
        }

        public static bool IsStartEndFull(this Location enu)
        {
            return enu == Location.StartAndEnd || enu == Location.Start || enu == Location.End;
        }

        /// <summary>
        /// TopAndBottom yields Top, Bottom and then TopAndBottom itself. A single location such as
        /// Start yields only Start.
        /// </summary>
        public static IEnumerable<Location> GetLocationOrLocations(this Location location)
        {
            if (location.IsDoubleSidedLocation())
            {
                switch (location)
                {
                    case Location.TopAndBottom:
                        yield return Location.Top;
                        yield return Location.Bottom;
                        break;
                    case Location.LeftAndRight:
                        yield return Location.Left;
                        yield return Location.Right;
                        break;
                    case Location.StartAndEnd:
                        yield return Location.Start;
                        yield return Location.End;
                        break;
                }
            }

            yield return location;
        }
    }
}
