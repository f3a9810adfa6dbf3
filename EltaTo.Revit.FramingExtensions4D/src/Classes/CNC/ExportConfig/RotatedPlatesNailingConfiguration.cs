/*
 * Bindable settings for nailing rotated plates: an on/off flag, an X-axis layout and a nailing
 * device index, each raising PropertyChanged when set. The default layout has the same values as
 * in NailingSettingsXAxis, but the default device is 20 rather than 12, and the class has no nail
 * length.
 */
using System.Xml.Serialization;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class RotatedPlatesNailingConfiguration:BindableBase
    {
        private bool _perform;

        public bool Perform
        {
            get
            {
                return _perform;
            }
            set
            {
                _perform = value;
                OnPropertyChanged(nameof(Perform));
            }
        }

        private XAxisSettings _layoutSettings = CreateDefaultLayout();

        public XAxisSettings LayoutSettings
        {
            // Unlike NailingSettingsXAxis, this getter returns the field as stored, so a null that
            // was assigned is returned as null.
            get
            {
                return _layoutSettings;
            }
            set
            {
                _layoutSettings = value;
                OnPropertyChanged(nameof(LayoutSettings));
            }
        }


        private int _nailingDeviceIndex = 20;

        public  int NailingDeviceIndex
        {
            get { return _nailingDeviceIndex; }
            set
            {
                _nailingDeviceIndex = value;
                OnPropertyChanged(nameof(NailingDeviceIndex));
            }
        }


        /// <summary>
        /// Builds a new layout on each call with the same values as
        /// NailingSettingsXAxis.CreateDefaultLayout; the two methods are separate, so changing one
        /// default leaves the other unchanged.
        /// </summary>
        public static XAxisSettings CreateDefaultLayout()
        {
            return new XAxisSettings
            {
                FixedNumber = 0.03280839895013123,
                FixedMaximalDistance = 0.03280839895013123,
                FixedNumberInteger = 2,
                LayoutDirection = LayoutDirection.Center,
                LayoutRule = LayoutRule.fixednumberAndfixeddistance
            };
        }
    }
}
