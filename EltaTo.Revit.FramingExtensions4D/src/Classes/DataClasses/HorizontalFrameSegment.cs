using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A nogging (or any member laid across the studs): its line, the angles and heights its two
    /// ends are cut to, how far they are offset, extended or lengthened to the members they meet,
    /// its row in the array, and settings the framing steps attach to it.
    /// </summary>
    public class HorizontalFrameSegment : VerticalFrameSegment
    {
        public HorizontalFrameSegment()
        {
        }

        public HorizontalFrameSegment(Curve curve, int number = 0, FrameSide side = FrameSide.Left) : base(curve, number, side)
        {
        }

        public int RowNumber { get; set; }

        /// <summary>
        /// True for the last nogging of an array, placed past the last full spacing.
        /// </summary>
        public bool last;

        public double spacing;

        public double StartAngleTop { get; set; }

        public double EndAngleTop { get; set; }

        public double StartAngleBottom { get; set; }

        public double EndAngleBottom { get; set; }

        public double StartTAngle { get; set; }

        public double EndTAngle { get; set; }

        public double StartRimAngleWithGround { get; set; }

        public double EndRimAngleWithGround { get; set; }

        public List<double> Angles { get; set; } = new List<double>();

        public double CutStartHeight { get; set; }

        public double cutEndHeight;

        public double StartFlange { get; set; }

        public double endFlange;

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public double StartExtension { get; set; }

        public double EndExtension { get; set; }

        [XmlIgnore]
        public EndLengthen LeftLengthen { get; set; }

        [XmlIgnore]
        public EndLengthen RightLengthen { get; set; }

        /// <summary>
        /// The UIDs of the members the nogging's ends join.
        /// </summary>
        public string JoinsToOnStart { get; set; }

        public string JoinsToOnEnd { get; set; }

        public SerializableDictionary<string, object> Settings { get; set; }

        public AdditionalSerializableSettingsBase SerializedSettings { get; set; }

        public void SetSetting<T>(string key, T value)
        {
            Settings ??= new SerializableDictionary<string, object>();
            Settings[key] = value;
        }

        public void SetSerializedSetting<T>(string key, T value)
        {
            SerializedSettings ??= new AdditionalSerializableSettingsBase();
            SerializedSettings.SetSerializedSetting(key, value);
        }

        public bool GetSerializedSetting<T>(string key, out T value)
        {
            value = default;
            return SerializedSettings != null && SerializedSettings.GetSerializedSetting(key, out value);
        }
    }
}
