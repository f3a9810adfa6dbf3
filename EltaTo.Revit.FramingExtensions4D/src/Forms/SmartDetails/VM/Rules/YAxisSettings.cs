using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Layout of a rule's details across the host. Lengths are in feet.
    /// </summary>
    public class YAxisSettings : BindableBase
    {
        LayoutRule _yLayoutRule = LayoutRule.fixednumberAndfixeddistance;
        double _yFixedMaximalDistance = 1.0;
        double _ySideOffset;
        double _sideOffsetByGravityPoint;

        public LayoutRule YLayoutRule
        {
            get { return _yLayoutRule; }
            set { SetProperty(ref _yLayoutRule, value); }
        }

        public double YFixedMaximalDistance
        {
            get { return _yFixedMaximalDistance; }
            set { SetProperty(ref _yFixedMaximalDistance, value); }
        }

        public double YSideOffset
        {
            get { return _ySideOffset; }
            set { SetProperty(ref _ySideOffset, value); }
        }

        /// <summary>
        /// The side offset of rules laid by the gravity point, kept apart because such rules save
        /// their side offset as 0.
        /// </summary>
        public double SideOffsetByGravityPoint
        {
            get { return _sideOffsetByGravityPoint; }
            set { SetProperty(ref _sideOffsetByGravityPoint, value); }
        }
    }
}
