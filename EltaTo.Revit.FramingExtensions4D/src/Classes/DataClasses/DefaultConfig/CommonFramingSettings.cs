/*
 * Holds framing settings that are shared across element kinds, including the switches that apply
 * one common type to all framing elements. The plate and stud switches are nullable. Until each
 * one is set, it takes the current value of UseForAllFramingElements on first read and keeps that
 * copy. TurnOffUseCommonType clears all three switches. The structural material type is not
 * serialized and is read from global state on every access.
 */
using System.Xml.Serialization;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Repository;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.UI;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommonFramingSettings:CommonTypeInfoBase
    {
        public CommonFramingSettings()
        {
        }

        public ConfigurationType ConfigType { get; set; }

        public bool UseForAllFramingElements { get; set; }

        /// <summary>
        /// Null means never set. The getter then copies UseForAllFramingElements once, so for
        /// example a true value read here stays true even after UseForAllFramingElements later
        /// turns false.
        /// </summary>
        private bool? _useForAllFramingElementsPlate;

        public bool UseForAllFramingElementsPlate
        {
            get
            {
                if (!_useForAllFramingElementsPlate.HasValue)
                {
                    _useForAllFramingElementsPlate = UseForAllFramingElements;
                }

                return _useForAllFramingElementsPlate.Value;
            }
            set { _useForAllFramingElementsPlate = value; }
        }

        private bool? _useForAllFramingElementsStud;

        public bool UseForAllFramingElementsStud
        {
            get
            {
                if (!_useForAllFramingElementsStud.HasValue)
                {
                    _useForAllFramingElementsStud = UseForAllFramingElements;
                }

                return _useForAllFramingElementsStud.Value;
            }
            set { _useForAllFramingElementsStud = value; }
        }


        public CommonTypeInfoBase HorizontalPlatesTypeInfo { get; set; } = new CommonTypeInfoBase();

        public bool UseHorizontalFaceForGenericSiding { get; set; } = true;

        public bool FramePanels { get; set; } = true;

        public static CommonFramingSettings GetConfig()
        {
            return new CommonFramingSettings();
        }

        /// <summary>
        /// Excluded from XML and recomputed on each read, so it follows the current global material
        /// type rather than a saved value.
        /// </summary>
        [XmlIgnore]
        public StructuralMaterialType STR_TYPE
        {
            get
            {
                return GLOBAL_STATE.GetCurrentStructuralMaterialType();
            }
        }

        /// <summary>
        /// The chained assignment runs right to left, so the general flag and then the stud and
        /// plate flags are all set to false, and the two nullable fields both end up holding false.
        /// </summary>
        public void TurnOffUseCommonType()
        {
            UseForAllFramingElementsPlate = UseForAllFramingElementsStud = UseForAllFramingElements = false;
        }
    }
}
