/*
 * Holds the settings for one kind of bracing (plain or corner brace, offsets, cut types, angle
 * limits and corner slope) in a form that XML serialization can write and read. GetConfig gives a
 * fresh instance carrying the defaults set here.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using JetBrains.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingInfo : CommonTypeInfoBase, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        public bool IsCornerBrace { get; set; }
        public bool IsFrameSupportBrace { get; set; }
        /// <summary>
        /// Copied into GroupName by the constructor.
        /// </summary>
        private string _groupName = "Bracing";
        public BraceAddPossiton AddToSide { get; set; } =
            BraceAddPossiton.ToCenter;

        public bool UseMainTypes { get; set; }

        public double VerticalOffset { get; set; }
        public double HorizontalOffset { get; set; }
        public bool CutTopBottomPlates { get; set; }
        public BridgingCutType CutTypeNogging { get; set; } =
            BridgingCutType.BridgingElementCutsOtherElements;
        public bool BuildInPlace { get; set; }

        /// <summary>
        /// Always returns "Brace". The setter discards any value, and the property is left out of
        /// XML.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get { return "Brace"; }
            set { }
        }

        public string DisplayName { get; set; }
        public CornerBracePlacementType CornerBracePlacementType { get; set; }
        public BridgingCutType CutType { get; set; } = BridgingCutType.BridgingElementCutsOtherElements;
        public double MaxSearchDistance { get; set; } = 1;

        #region Extra parameters

        public bool InsertBraces { get; set; } = true;

        public bool ExternalSide { get; set; } = true;

        public double MinimumAngle { get; set; } = 0.785398163;

        public double MaximumAngle { get; set; } = 1.134464014;

        /// <summary>
        /// Starts as INVALID, but the constructor sets it to BracingStud. Because it is not
        /// serialized, a deserialized instance keeps the constructor's value.
        /// </summary>
        [XmlIgnore] public StudType StudsType { get; set; } = StudType.INVALID;

        /// <summary>
        /// BracingManager reads this through SafeTan, so it is in radians. With this default of π/4
        /// the tangent is 1, and a fixed-slope corner brace rises as far as it runs.
        /// </summary>
        public double CornerBraceSlope { get; set; } = 0.7853981633974483;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public BracingInfo()
        {
            GroupName = _groupName;
            StudsType = StudType.BracingStud;
        }

        public static BracingInfo GetConfig()
        {
            return new BracingInfo();
        }


    }
}
