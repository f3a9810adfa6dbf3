/*
 * Bindable settings for one nailing operation laid out along the X axis: an on/off flag, a layout,
 * a device index and a nail length. Every setter raises PropertyChanged so bound controls refresh.
 * Field initializers supply the defaults: device 12, a nail length converted from 100 by
 * DUT_MILLIMETERS_ToApi, and a layout from CreateDefaultLayout. PlatesToStudsNailingConfiguration
 * extends the class with a studs filter.
 */
using System.Xml.Serialization;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class NailingSettingsXAxis : BindableBase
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

        private XAxisSettings _layoutSettings =CreateDefaultLayout();

        public XAxisSettings LayoutSettings
        {
            get
            {
                // If null has been assigned, the next read stores and returns a fresh default, so
                // this getter never returns null; the replacement raises no PropertyChanged.
                if (_layoutSettings == null)
                {
                    _layoutSettings = CreateDefaultLayout();
                }
                return _layoutSettings;
            }
            set
            {
                _layoutSettings = value;
                OnPropertyChanged(nameof(LayoutSettings));
            }
        }

  
        private int _nailingDeviceIndex = 12;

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
        /// Kept in whatever unit DUT_MILLIMETERS_ToApi produces from 100, so any value set later
        /// must use that unit too.
        /// </summary>
        private double _nailLength=100.0.DUT_MILLIMETERS_ToApi();

        public double NailLength
        {
            get { return _nailLength; }
            set
            {
                _nailLength = value;
                OnPropertyChanged(nameof(NailLength));
            }
        }

        /// <summary>
        /// Returns a new object on each call, so instances never share one layout. FixedNumber and
        /// FixedMaximalDistance get the same value, with an integer count of 2, Center direction
        /// and the fixednumberAndfixeddistance rule.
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
