/*
 * Stores the export settings for marking one nailer layer: the layer, the side, whether to perform
 * it, a control code and a tilt angle. Only the public read-write properties go into XML. The
 * [XmlIgnore] members are recomputed from LayerType on each read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// One nailer layer to mark. Setters do not raise change notifications, so the UI is not
    /// refreshed when code changes a value.
    /// </summary>
    public class NailersMarkingConfigItem
    {
        private MarkingLayerType _layerTypeType;

        public MarkingLayerType LayerType
        {
            get
            {
                return _layerTypeType;
            }
            set
            {
               _layerTypeType = value;
            }
        }

        /// <summary>
        /// Derived from LayerType on every get, so it is left out of the XML and always matches the
        /// stored layer.
        /// </summary>
        [XmlIgnore]
        public string MarkingLayerTypeCaption => LayerType.GetCaption();
        
        [XmlIgnore]
        public string MarkingLayerTypePosition => LayerType.GetPossition();

        private NailerMarkingSide _markingSide;

        public NailerMarkingSide MarkingSide
        {
            get
            {
                return _markingSide;
            }
            set
            {
               _markingSide = value;
            }
        }     
        
        public bool Perform { get; set; }


        public int ControlCode { get; set; }
        public double TiltAngle { get; set; }



        /// <summary>
        /// A new list is built on every read, so changes to the returned list are lost. Both always
        /// comes first. For VerticalNailers_Nr1 the result is Both, Left, Right, and for any other
        /// layer type it is Both, Bottom, Top.
        /// </summary>
        [XmlIgnore]
        public List<NailerMarkingSide> AvailableMarkingSides
        {
            get
            {
                List<NailerMarkingSide> sides = new List<NailerMarkingSide>
                {
                    NailerMarkingSide.Both
                };
                if (LayerType == MarkingLayerType.VerticalNailers_Nr1)
                {
                    sides.Add(NailerMarkingSide.Left);
                    sides.Add(NailerMarkingSide.Right);
                }
                else
                {
                    sides.Add(NailerMarkingSide.Bottom);
                    sides.Add(NailerMarkingSide.Top);
                }

                return sides;
            }
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object before it fills
        /// in the properties.
        /// </summary>
        public NailersMarkingConfigItem()
        {

        }

        /// <summary>
        /// MarkingSide is not set here, so it keeps the default value of its enum.
        /// </summary>
        public NailersMarkingConfigItem(MarkingLayerType nailingOffsetType, bool perform, int controlCode, double tiltAngle)
        {
            _layerTypeType = nailingOffsetType;
            Perform = perform;
            ControlCode = controlCode;
            TiltAngle = tiltAngle;
        }
    }
}
