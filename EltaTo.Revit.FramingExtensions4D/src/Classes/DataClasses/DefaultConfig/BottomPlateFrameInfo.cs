/*
 * Adds pad settings to the single bottom-plate frame info; XmlIgnore keeps the pad in memory only
 * and out of any XML output.
 */
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class BottomPlateFrameInfo : BottomPlateFrameInfoSingle
    {
        #region Pad info

        private DefaultBottomPlatePad _padInfo;

        [XmlIgnore]
        public DefaultBottomPlatePad PadInfo
        {
            get => _padInfo;
            set => _padInfo = value;
        }

        #endregion
    }
}
