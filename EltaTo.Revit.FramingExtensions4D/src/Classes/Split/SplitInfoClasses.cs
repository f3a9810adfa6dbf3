/*
 * Data types that describe where framing members are split and why, and keep the split details in
 * a form that can be serialized. SegmentSplits and FrameSplits hold lists of SegmentSplitInfo.
 * Each SegmentSplitInfo gives a split offset, a split plane that XML ignores, a plate type, a
 * reason and a string-keyed Settings dictionary. Structured values such as AutoSplitPlateData go
 * into Settings as XML text through SetSerializedSetting and come back through
 * GetSerializedSetting, while flags and numbers are read with the typed getters. SettingsConstants
 * supplies the keys shared by the code that writes and reads these dictionaries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split;

public class SegmentSplits
{
    public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();
}

/// <summary>
/// Split list for a whole frame, with stud splits held apart in their own repository; both members
/// start non-null.
/// </summary>
public class FrameSplits
{
    public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();

    public StudSplitRepository StudSplits { get; set; } = new StudSplitRepository();
}

/// <summary>
/// Adds no members; it carries the same split data as StudsSplitsPlateInfo under its own type.
/// </summary>
public class TJoinGapSplitInfo : StudsSplitsPlateInfo
{
}
public class StudsSplitsPlateInfo
{
    public SplitReasons SplitReason { get; set; }

    public bool SplitsAtStart { get; set; }

    public PlateSplitFromFrameEnds.FrameJoinSplitData FrameEndSplitData { get; set; }

    public AutoSplitPlateData AutoPlateSplitData { get; set; }
}

/// <summary>
/// Lengthening amounts for the plate ends at an automatic split, plus which ends they apply to.
/// </summary>
public class AutoSplitPlateData
{
    public double LengthenStart { get; set; }

    public double LengthenEnd { get; set; }

    public LengthenEndType LengthenEnds { get; set; }


    /// <summary>
    /// Writes only the values that LengthenEnds selects to the beam's split-lengthen parameters;
    /// any other LengthenEnds value writes nothing. Exceptions are swallowed, so when a parameter
    /// cannot be set the beam is left unchanged, or only partly changed for Both, without notice.
    /// </summary>
    public void SetToElement(Element beam)
    {
        try
        {
            switch (LengthenEnds)
            {
                case LengthenEndType.Start:
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                        break;
                    }
                case LengthenEndType.End:
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                        break;
                    }
                case LengthenEndType.Both:
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                        break;
                    }
            }
        }
        catch
        {
        }

    }

    /// <summary>
    /// Builds the same data seen from the opposite direction: start and end swap and change sign.
    /// For example, LengthenStart 10 and LengthenEnd 25 with LengthenEnds Start give LengthenStart
    /// -25, LengthenEnd -10 and LengthenEnds End.
    /// </summary>
    internal AutoSplitPlateData GetReversed()
    {
        var result = new AutoSplitPlateData();
        result.LengthenStart = -this.LengthenEnd;
        result.LengthenEnd = -this.LengthenStart;

        if (LengthenEnds== LengthenEndType.Start)
        {
            result.LengthenEnds = LengthenEndType.End;
        }else if(LengthenEnds == LengthenEndType.End)
        {
            result.LengthenEnds = LengthenEndType.Start;
        }
        return result;
    }
}

/// <summary>
/// One split of a segment. SplitPlane is excluded from XML serialization, so after a round trip
/// only SplitOffset, the plate type, the reason and Settings remain.
/// </summary>
public class SegmentSplitInfo
{
    public double SplitOffset {  get; set; }

    [XmlIgnore]
    public FrameDatumPlane SplitPlane
    { get; set; }

    public SplitPlateTypes SplitPlateType
    { get; set; }

    public SplitReasons SplitReason
    { get; set; }

    /// <summary>
    /// Values are either plain boxed objects such as bools, ints and strings, or XML text written
    /// by SetSerializedSetting, and each getter below must match the kind that was stored.
    /// </summary>
    public SerializableDictionary<string,object> Settings { get; set; }= new SerializableDictionary<string, object>();

    /// <summary>
    /// Returns null when no automatic plate split data is stored, or when the stored text cannot be
    /// deserialized.
    /// </summary>
    public AutoSplitPlateData GetSplitLengtheningData()
    {
        AutoSplitPlateData result = null;

        if (HasSetting(SettingsConstants.SplitFromAutoSplitPlateSettings))
        {
            result = GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);
        }


        return result;
    }

    public void SetSplitLengtheningData(AutoSplitPlateData splitData)
    {
        SetSerializedSetting(SettingsConstants.SplitFromAutoSplitPlateSettings, splitData);
    }

    /// <summary>
    /// Returns the stored value's ToString text. It returns an empty string when Settings is null,
    /// when the key is absent, or when the value is null, because the resulting exception is
    /// swallowed.
    /// </summary>
    public string GetSetting(string key)
    {
        string result = string.Empty;
        try
        {
            if (Settings != null && Settings.ContainsKey(key))
            {
                result = Settings[key].ToString();
            }
        }
        catch { }

        return result;
    }

    public object GetSettingObj(string key)
    {
        object result = null;
        try
        {
            if (Settings != null && Settings.ContainsKey(key))
            {
                result = Settings[key];
            }
        }
        catch { }

        return result;
    }

    /// <summary>
    /// int.MaxValue marks a missing key. It is also returned when the stored value is not a boxed
    /// int, because the unboxing cast then throws and the exception is swallowed.
    /// </summary>
    public int GetSettingInt(string key)
    {
        int result = int.MaxValue;

        try
        {
            if (Settings != null && Settings.ContainsKey(key))
            {
                result = (int)Settings[key];
            }
        }
        catch { }

        return result;
    }

    /// <summary>
    /// Returns false both for a missing key and for a value that is not a boxed bool, so a stored
    /// false and an absent key cannot be told apart here.
    /// </summary>
    public bool GetSettingBool(string key)
    {
        bool result = false;
        object value;
        try
        {
            if (Settings != null && Settings.TryGetValue(key, out value))
            {
                result = (bool)(value);
            }
        }
        catch { }

        return result;
    }

    public bool HasSetting(string key)
    {
        return Settings != null && Settings.ContainsKey(key);
    }

    /// <summary>
    /// Stores the object's XML text rather than the object itself and replaces any earlier value
    /// for the key; a null Settings is recreated first. Serialization runs before the dictionary is
    /// written, so a serialization error leaves the dictionary unchanged.
    /// </summary>
    public void SetSerializedSetting(string key, object objectToSerialize)
    {
        try
        {
            if (Settings == null)
            {
                Settings = new SerializableDictionary<string, object>();
            }

            if (Settings.ContainsKey(key))
            {
                Settings[key] = Serializer.SerializeXml(objectToSerialize);
            }
            else
            {
                Settings.Add(key, Serializer.SerializeXml(objectToSerialize));
            }
        }
        catch { }
    }


    /// <summary>
    /// Reads the stored value back through its ToString text and deserializes it as T. A missing
    /// key, a result of another type or a failed deserialization yields null.
    /// </summary>
    public T GetSerializedSetting<T>(string key) where T : class
    {
        T result = default(T);

        try
        {
            if (Settings != null && Settings.ContainsKey(key))
            {
                return Serializer.DeserializeXml(Settings[key].ToString(), typeof(T), true) as T;
            }
        }
        catch { }

        return result;

    }
}

/// <summary>
/// Keys for SegmentSplitInfo.Settings. A few key strings differ from their field names
/// (HeaderBracesInfo, TJoinnerUID), so writers and readers must both go through these fields.
/// </summary>
public static class SettingsConstants
{
    public static string PlateNumber = "PlateNumber";
    public static string PlateRowNumber = "PlateRowNumber";
    public static string TJoinnerUID = "TJoinerUID";
    public static string SplitBottom = "SplitBottom";
    public static string SplitTop = "SplitTop";
    public static string SplitingStudUID = "SplitingStudUID";

    public static string SplitReasonIsAutoPlateSplitWithFreeDistance =
        "SplitReasonIsAutoPlateSplitWithFreeDistance";

    public static string AutoPlateSplitWithFreeDistanceSplitPoint = "AutoPlateSplitWithFreeDistanceSplitPoint";
    public static string IsSplitOnSlopedFrameByVerticallElement = "IsSplitOnSlopedFrameByVerticallElement";
    public static string StartSplitInfo = "StartSplitInfo";
    public static string EndSplitInfo = "EndSplitInfo";
    public static string SimpleTSplitEndInfo = "SimpleTSplitEndInfo";
    public static string SimpleTSplitStartInfo = "SimpleTSplitStartInfo";
    public static string StartGapInLayerSplitInfo = "StartGapInLayerSplitInfo";
    public static string EndGapInLayerSplitInfo = "EndGapInLayerSplitInfo";
    public static string SettingsFromTJoinInstance = "SettingsFromTJoinInstance";
    public static string HeaderBracesInfo = "DiagonalBracesHeader";
    public static string IndexOfNoggingsInNoggingManager = "IndexOfNoggingsInNoggingManager";
    public static string NoggingNumber = "NoggingNumber";
    public static string SplitReasonIsTJoinWithGap = "SplitReasonIsTJoinWithGap";
    public static string SplitIsFromLeftWallEnd = "SplitIsFromLeftWallEnd";
    public static string SplitFromFrameEndSettings = "SplitFromFrameEndSettings";
    public static string SplitFromAutoSplitPlateSettings = "SplitFromAutoSplitPlateSettings";
    public static string SplitReasonIsAutoPlateSplit = "SplitReasonIsAutoPlateSplit";
    public static string SplitReasonIsAutoNoggingSplit = "SplitReasonIsAutoNoggingSplit";
}
