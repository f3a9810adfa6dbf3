using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Layout of a rule's details along the host: on which side, from where and how spaced.
    /// Lengths are in feet, angles in degrees.
    /// </summary>
    public class XAxisSettings : BindableBase
    {
        Location _location = Location.Top;
        LayoutDirection _layoutDirection = LayoutDirection.Auto;
        LayoutRule _layoutRule = LayoutRule.fixednumberAndfixeddistance;
        PlacementSidesSettings _sides;
        double _fixedNumber = 1;
        int _fixedNumberInteger = 1;
        double _fixedMaximalDistance = 1.0;
        double _startOffset;
        double _endOffset;
        double _startLayoutRotate;
        bool _isRotated90Degrees;

        [XmlIgnore]
        public ConfigurationCategoryVm PlacementSidesVm { get; } = new ConfigurationCategoryVm();

        public Location Location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }

        /// <summary>
        /// A rule saved before it had several sides gets its one location as its only side.
        /// </summary>
        public PlacementSidesSettings Sides
        {
            get { return _sides ?? (_sides = new PlacementSidesSettings(_location)); }
            set { SetProperty(ref _sides, value); }
        }

        public LayoutDirection LayoutDirection
        {
            get { return _layoutDirection; }
            set
            {
                if (SetProperty(ref _layoutDirection, value))
                {
                    OnPropertyChanged(nameof(IsEnabledFixedNumber));
                }
            }
        }

        public LayoutRule LayoutRule
        {
            get { return _layoutRule; }
            set
            {
                if (SetProperty(ref _layoutRule, value))
                {
                    OnPropertyChanged(nameof(IsEnabledFixedNumber));
                }
            }
        }

        /// <summary>
        /// The fixed value of the layout as a length (feet); the count of a fixed number of nails or
        /// details is FixedNumberInteger.
        /// </summary>
        public double FixedNumber
        {
            get { return _fixedNumber; }
            set { SetProperty(ref _fixedNumber, value); }
        }

        public int FixedNumberInteger
        {
            get { return _fixedNumberInteger; }
            set { SetProperty(ref _fixedNumberInteger, value); }
        }

        /// <summary>
        /// A number of details is asked for only by the rules that lay a fixed number, and not
        /// where the details follow the gravity point.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabledFixedNumber
        {
            get
            {
                return LayoutDirection != LayoutDirection.ByGravityPoint &&
                       (LayoutRule == LayoutRule.fixednumberAndfixeddistance ||
                        LayoutRule == LayoutRule.FixedNumberAndRelativeToLength);
            }
        }

        public double FixedMaximalDistance
        {
            get { return _fixedMaximalDistance; }
            set { SetProperty(ref _fixedMaximalDistance, value); }
        }

        public double StartOffset
        {
            get { return _startOffset; }
            set { SetProperty(ref _startOffset, value); }
        }

        public double EndOffset
        {
            get { return _endOffset; }
            set { SetProperty(ref _endOffset, value); }
        }

        public double StartLayoutRotate
        {
            get { return _startLayoutRotate; }
            set { SetProperty(ref _startLayoutRotate, value); }
        }

        public bool IsRotated90Degrees
        {
            get { return _isRotated90Degrees; }
            set { SetProperty(ref _isRotated90Degrees, value); }
        }
    }
}
