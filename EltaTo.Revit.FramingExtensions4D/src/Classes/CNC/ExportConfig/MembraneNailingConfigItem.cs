/*
 * One membrane nailing rule: the edge it applies to, whether it is performed, its edge offset, its
 * spacing and its nailing device index. The parameterless constructor lets XML serialization
 * create instances, and the other constructor sets every value at once. The position text is
 * computed from the offset type on each read and is not serialized.
 */
using System.Xml.Serialization;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class MembraneNailingConfigItem
    {
        private MembraneNailingOffsetType _nailingOffsetType;
        public MembraneNailingOffsetType NailingOffsetType
        {
            get
            {
                return _nailingOffsetType;
            }
            set
            {
               _nailingOffsetType = value;
            }
        }
     
        [XmlIgnore]
        public string MembraneNailingOffsetTypeCaption => "";

        [XmlIgnore]
        public string MembraneNailingOffsetTypePosition => _nailingOffsetType.GetPossition();



        public bool Perform { get; set; }
        public double OffsetFromEdge { get; set; }
        public double NailingSpacing { get; set; }
        public int NailingDeviceIndex { get; set; }

        /// <summary>
        /// Leaves every value at its default: the enum's zero value, false and zeros.
        /// </summary>
        public MembraneNailingConfigItem()
        {

        }

        public MembraneNailingConfigItem(MembraneNailingOffsetType nailingOffsetType, bool perform, double offsetFromEdge, double nailingSpacing, int nailingTypeDevice)
        {
            _nailingOffsetType = nailingOffsetType;
            Perform = perform;
            OffsetFromEdge = offsetFromEdge;
            NailingSpacing = nailingSpacing;
            NailingDeviceIndex = nailingTypeDevice; 
        }
    }
}
