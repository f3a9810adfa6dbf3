/*
 * Holds which vertical frame elements the automatic support adder crosses, starting from the
 * FetchVerticalLinesAndBeamsSettings defaults and edited through the settings view model.
 */
using System.Windows;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Common;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Model
{
    public class AutoPlaceFrameSupportSettings
    {
        public Services.GetFrameElement.FetchSettings.FetchVerticalLinesAndBeamsSettings IntersectWith =
            Services.GetFrameElement.FetchSettings.FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();
    }
}
