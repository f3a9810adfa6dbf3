using System.Xml.Serialization;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class FramingBeam
    {
        /// <summary>
        /// The element and point the beam's start rests on, as found when the beam was placed.
        /// </summary>
        [XmlIgnore]
        public PointAndElement JoinstoOnStart { get; set; }

        [XmlIgnore]
        public PointAndElement JoinstoOnEnd { get; set; }

        /// <summary>
        /// The line a split piece is laid on before its beam is placed: the whole insert line of
        /// the segment, trimmed to the piece when the piece is placed.
        /// </summary>
        public SerializableCurve LocationCurve { get; set; }

        public bool HasStartSplitInfo()
        {
            return HasSetting(SettingsConstants.StartSplitInfo);
        }

        public bool HasEndSplitInfo()
        {
            return HasSetting(SettingsConstants.EndSplitInfo);
        }

        public bool HasTJoinSimpleStartSplitInfo()
        {
            return HasSetting(SettingsConstants.SimpleTSplitStartInfo);
        }

        public bool HasTJoinSimpleEndSplitInfo()
        {
            return HasSetting(SettingsConstants.SimpleTSplitEndInfo);
        }

        /// <summary>
        /// The diagonal braces placed with this beam (a header's braces), kept in its settings;
        /// null when there are none.
        /// </summary>
        public BraceGroup GetBraceGroup()
        {
            if (!HasSetting(SettingsConstants.HeaderBracesInfo))
            {
                return null;
            }

            return Serializer.DeserializeXml(Settings[SettingsConstants.HeaderBracesInfo]?.ToString(), typeof(BraceGroup), true) as BraceGroup;
        }

        public void SetBraceGroup(BraceGroup group)
        {
            SetSetting(SettingsConstants.HeaderBracesInfo, Serializer.SerializeXml(group));
        }
    }
}
