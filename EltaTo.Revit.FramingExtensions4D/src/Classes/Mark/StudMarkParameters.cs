/*
 * One row of the mark table: the stud type and configuration it belongs to, plus editable mark
 * strings that are serialized to XML. Runtime-only values are excluded with XmlIgnore: host link
 * framing type, visibility, display name and extra data. Only Framing raises PropertyChanged. The
 * constructor seeds the strings from a MarkParameters, and CopyValuesTo moves the editable values
 * onto another row without changing that row's stud type.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark
{
    public class StudMarkParameters
    {
        /// <summary>
        /// Not serialized and never filled in this class.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> AdditionalData;

        /// <summary>
        /// Public fields are serialized along with the properties; Refresh in MarkConfig overwrites
        /// ConfigurationType with the owning config's type.
        /// </summary>
        public Config.ConfigurationType ConfigurationType;

        public StudType StudsType;

        /// <summary>
        /// Stays "Wall" until SetFraming stamps the current framing host string.
        /// </summary>
        private string _framing = "Wall";

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlIgnore]
        [LocalizedDisplayName("globalCaptionElement", "Element")]
        public string StudTypeName
        {
            // Computed on each read from StudsType and ConfigurationType with the material fixed
            // to wood; it is not stored in the XML.
            get { return StudTypeUtilities.GetEnumName(StudsType, ConfigurationType, StructuralMaterialType.Wood, ""); }
        }

        [LocalizedDisplayName("globalCaptionFraming", "Framing")]
        public string Framing
        {
            get { return _framing; }
            set
            {
                // Raises PropertyChanged on every set, even when the value is unchanged.
                _framing = value;
                OnPropertyChanged("Framing");
            }
        }

        [LocalizedDisplayName("globalCaptionFramingMember", "Framing Member")]
        public string FramingMember { get; set; } = "Vertical Stud";

        [LocalizedDisplayName("globalCaptionFramingMemberDescription", "Framing Member Description")]
        public string FramingMemberDescription { get; set; } = "Vertical Stud";

        [LocalizedDisplayName("globalCaptionFramingMemberType", "Framing Member Type")]
        public string FramingMemberType { get; set; } = "Stud";

        [LocalizedDisplayName("globalCaptionFMWoodGrade", "FM Wood Grade")]
        public string FmWoodGrade { get; set; } = string.Empty;

        /// <summary>
        /// These defaults survive only on rows made by the parameterless constructor, as in XML
        /// loading; the other constructor overwrites them.
        /// </summary>
        [LocalizedDisplayName("globalCaptionFramingMemberMark", "Framing Member Mark")]
        public string FramingMemberMark { get; set; } = "S";

        [LocalizedDisplayName("globalCaptionCncConfiguration", "CNC Configuration")]
        public string CncConfiguration { get; set; } = "";

        [LocalizedDisplayName("globalCaptionFramingLayer", "Framing Layer")]
        public string FramingLayer { get; set; } = "";

        /// <summary>
        /// Runtime-only value, filled from the frame layer type's description during refresh;
        /// Browsable(false) hides it from property grids.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string FrameHostLinkFramingType { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsVisible { get; set; } = true;

        public StudMarkParameters()
        {
        }

        /// <summary>
        /// Copies the five strings and the wood grade. Framing, FramingLayer and ConfigurationType
        /// keep their defaults until the owning config is refreshed.
        /// </summary>
        public StudMarkParameters(StudType studsType, MarkParameters markParameterValues)
        {
            StudsType = studsType;
            FramingMember = markParameterValues.FramingMember;
            FramingMemberDescription = markParameterValues.FramingMemberDescription;
            FramingMemberMark = markParameterValues.FramingMemberMark;
            FramingMemberType = markParameterValues.FramingMemberType;
            CncConfiguration = markParameterValues.CncConfiguration;
            FmWoodGrade = markParameterValues.FmWoodGrade;
        }

        /// <summary>
        /// Copies values from <see cref="StudMarkParameters"/> to copyTo <see cref="StudMarkParameters"/> class
        /// </summary>
        /// <param name="copyTo"><see cref="StudMarkParameters"/> copy to class instance</param>
        public void CopyValuesTo(StudMarkParameters copyTo)
        {
            // A null target is ignored. StudsType, ConfigurationType, AdditionalData and IsVisible
            // are not copied, so the target keeps its identity. Setting Framing raises the
            // target's PropertyChanged.
            if (copyTo != null)
            {
                copyTo.Framing = this.Framing;
                copyTo.FramingMember = FramingMember;
                copyTo.FramingMemberDescription = FramingMemberDescription;
                copyTo.FramingMemberMark = FramingMemberMark;
                copyTo.FramingMemberType = FramingMemberType;
                copyTo.CncConfiguration = CncConfiguration;
                copyTo.FmWoodGrade = FmWoodGrade;
                copyTo.FramingLayer = FramingLayer;
                copyTo.FrameHostLinkFramingType = FrameHostLinkFramingType;
            }
        }
    }
}
