/*
 * Holds whether a tag is placed with a leader and the Revit LeaderEndCondition of that leader, as
 * two plain read-write properties.
 */
using EltaTo.Revit.Extentions.Common.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using System.Windows;
using System.Xml.Serialization;
using LeaderEndConditionValues = Autodesk.Revit.DB.LeaderEndCondition;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class LeaderConfig
    {
        public bool TagWithLeader { get; set; }
        public LeaderEndConditionValues LeaderEndCondition { get; set; }
    }
}
