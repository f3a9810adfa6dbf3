/*
 * Turns a join configuration string such as "2XE1YC" into translation vectors for the members
 * placed at a framing join. The static ParseSubItems splits the string into ConfigItem entries,
 * each a count, an axis and a placement code. GetData on a T- or L-join configuration then maps
 * each entry's axis to XDirection or YDirection and its code to a distance built from SidedWidth,
 * B, H, Distance and the rotated sizes. It returns one JoinConfigurationData per entry, holding
 * one or two vectors. IsBlockingAndDistance parses a join type's enum name the same way and sums
 * up its codes in a JoinTypeInfo, and parse or compute failures are swallowed, yielding the
 * entries built so far or an empty list.
 */
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// Holds the raw configuration string and the two in-plane directions. GetData multiplies these
    /// directions by computed distances, so their length scales every offset.
    /// </summary>
    public class JoinConfigurationBase
    {
        private XYZ _yDirection;

        public XYZ YDirection
        {
            get { return _yDirection; }
            set { _yDirection = value; }
        }

        private XYZ _xDirection;

        public XYZ XDirection
        {
            get { return _xDirection; }
            set { _xDirection = value; }
        }

        private string _configurationString;

        public string ConfigurationString
        {
            get { return _configurationString; }
            set { _configurationString = value; }
        }

        public JoinConfigurationBase(string configurationString, XYZ yDirection, XYZ xDirection)
        {
            _yDirection = yDirection;
            _xDirection = xDirection;
            _configurationString = configurationString;
        }
    }
    /// <summary>
    /// L-join variant: it reuses the T-join fields and parser but maps fewer placement codes, with
    /// no rotated sizes, no reversed EL codes and no side shift.
    /// </summary>
    public class LJoinConfigurationBase : TJoinConfigurationBase
    {
        public LJoinConfigurationBase(string configurationString, XYZ yDirection, XYZ xDirection, double sidedWidth, double b, double h,double d) : base(configurationString, yDirection, xDirection, sidedWidth, b, h, d)
        {

        }
        /// <summary>
        /// Codes not handled below, such as S, SDB, EL or NONE, leave distance at 0, so their entry
        /// gets a zero vector. With SidedWidth 0.4 and B 0.1, E gives 0.25 and EC 0.2, and SD with
        /// Distance 0.05 gives 0.2.
        /// </summary>
        public override List<JoinConfigurationData> GetData()
        {
            List<JoinConfigurationData> joinConfigurationData = new List<JoinConfigurationData>();
            try
            {
                var subItems = ParseSubItems();

                foreach (var configurationItem in subItems)
                {
                    // An axis other than X or Y keeps the zero vector, so the offset is zero
                    // whatever the distance.
                    var transformationVector = XYZ.Zero;
                    double distance = 0;
                    switch (configurationItem.Axis)
                    {
                        case AxisType.X:
                            transformationVector = XDirection;
                            break;
                        case AxisType.Y:
                            transformationVector = YDirection;
                            break;
                        default:
                            break;
                    }
                    switch (configurationItem.ConfigurationType)
                    {
                        case ConfigType.E:
                            distance = SidedWidth / 2 + B / 2;
                            break;
                        case ConfigType.EC:
                            distance = SidedWidth / 2;
                            break;
                        case ConfigType.C:
                            distance = 0;
                            break;
                        case ConfigType.SD:
                        case ConfigType.SDR:
                            distance = SidedWidth / 2 - B / 2 + Distance;
                            break;
                        case ConfigType.SA:
                            distance = (H / 2 - B / 2);
                            break;
                        case ConfigType.SAB:
                            distance = (H / 2 - B / 2);
                            break;
                    }
                    XYZ offsetVector = transformationVector * distance;

                    List<JoinConfigurationSubItemsSubItem> configSubitems = new List<JoinConfigurationSubItemsSubItem>();
                    configSubitems.Add(new JoinConfigurationSubItemsSubItem(offsetVector));
                    // A count of 2 adds the plain negation, the mirror image through the join
                    // centre; any other count yields a single vector.
                    if (configurationItem.Count == 2)
                    {
                        configSubitems.Add(new JoinConfigurationSubItemsSubItem(offsetVector.Negate()));
                    }

                    var configData = new JoinConfigurationData(configurationItem, configSubitems);
                    joinConfigurationData.Add(configData);

                }
            }
            catch
            {
            }
            return joinConfigurationData;
        }

    }
    /// <summary>
    /// Use constructor for T-join only. L-join has a separate constructor
    /// </summary>
    public class TJoinConfigurationBase : JoinConfigurationBase
    {
        /// <summary>
        /// Extra gap added by the SD, SDR and SDB codes.
        /// </summary>
        public double Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        /// <summary>
        /// When nonzero, this replaces B in the SA and SAB distance of the T-join GetData.
        /// </summary>
        public double RotatedB
        {
            get { return _rotatedB; }
            set { _rotatedB = value; }
        }

        public double B
        {
            get { return _b; }
            set { _b = value; }
        }

        public double H
        {
            get { return _h; }
            set { _h = value; }
        }

        private double _sidedWidth;
        private double _b;
        private double _h;
        private double _rotatedB;
        private double _rotatedH;

        private double _distance;
        public double SidedWidth
        {
            get
            {
                return _sidedWidth;
            }
            set
            {
                _sidedWidth = value;
            }
        }

        /// <summary>
        /// Used by the ELC/ERC side shift on X entries and by the AT offset on Y entries.
        /// </summary>
        public double RotatedH
        {
            get { return _rotatedH; }
            set { _rotatedH = value; }
        }

        /// <summary>
        /// RotatedB and RotatedH are not set here and stay 0 until assigned. While they are 0, SA
        /// and SAB use B, and the side shift uses the full SidedWidth.
        /// </summary>
        public TJoinConfigurationBase(string configurationString, XYZ yDirection, XYZ xDirection, double sidedWidth, double b, double h,double d) : base(configurationString, yDirection, xDirection)
        {
            _sidedWidth = sidedWidth;
            _b = b;
            _h = h;
            _distance = d;
        }

        /// <summary>
        /// Strips "Metal" from ConfigurationString, so the property itself is changed before
        /// parsing. A null string makes Replace throw, which is swallowed, and the static parser
        /// then returns an empty list.
        /// </summary>
        public List<ConfigItem> ParseSubItems()
        {
            try
            {
                ConfigurationString = ConfigurationString.Replace("Metal", "");
            }
            catch
            { }
            return ParseSubItems(ConfigurationString);
        }

        /// <summary>
        /// Parses the enum member's name as a configuration string; a value with no defined name
        /// gives null and so an empty list.
        /// </summary>
        public static List<ConfigItem> ParseSubItems(TJoinType joinType)
        {
            return ParseSubItems(System.Enum.GetName(typeof(TJoinType), joinType));
        }

        public static List<ConfigItem> ParseSubItems(FrameEndType joinType)
        {
            return ParseSubItems(System.Enum.GetName(typeof(FrameEndType), joinType));
        }

        /// <summary>
        /// Each match is one digit count, one non-digit axis letter and the following run of
        /// non-digits as the code, so "2XE1YC" yields (2, X, E) and (1, Y, C). Only one digit is
        /// read per entry, so "12XE" parses as count 2.
        /// </summary>
        public static List<ConfigItem> ParseSubItems(string configurationString)
        {
            var subItemsList = new List<ConfigItem>();

            try
            {
                var pattern = @"(?<count>\d)(?<axis>\D)(?<config>\D*)";
                var rx = new System.Text.RegularExpressions.Regex(pattern);
                var matches = rx.Matches(configurationString);

                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    try
                    {
                        int count = int.Parse(match.Groups["count"].Value);
                        // An axis letter that is not an AxisType name throws here, and only that
                        // entry is dropped. An unknown or empty code instead becomes
                        // ConfigType.NONE and the entry is kept.
                        AxisType axis = (AxisType)System.Enum.Parse(typeof(AxisType), match.Groups["axis"].Value);
                        ConfigType config = ConfigType.NONE;
                        if (System.Enum.TryParse(match.Groups["config"].Value, out ConfigType tryConfig))
                        {
                            config = tryConfig;
                        }
                        var configSubItem = new ConfigItem(count, axis, config);
                        subItemsList.Add(configSubItem);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return subItemsList;
        }

        /// <summary>
        /// Returns an all-false JoinTypeInfo if parsing fails; otherwise the flags come from the
        /// parsed codes of the join type's name.
        /// </summary>
        public static JoinTypeInfo IsBlockingAndDistance(TJoinType joinType)
        {
            var outcome = new JoinTypeInfo();

            try
            {


                var subItemsList = ParseSubItems(joinType);
                if (subItemsList != null)
                {
                    outcome = new JoinTypeInfo(subItemsList);
                }
            }
            catch
            {
            }
            return outcome;
        }

        /// <summary>
        /// Same as the TJoinType overload, reading a FrameEndType member name instead.
        /// </summary>
        public static JoinTypeInfo IsBlockingAndDistance(FrameEndType joinType)
        {
            var outcome = new JoinTypeInfo();

            try
            {


                var subItemsList = ParseSubItems(joinType);
                if (subItemsList != null)
                {
                    outcome = new JoinTypeInfo(subItemsList);
                }
            }
            catch
            {
            }
            return outcome;
        }

        /// <summary>
        /// Example with SidedWidth 0.4, B 0.1, H 0.3 and Distance 0.05: E, EL, ER and ELR give
        /// 0.25, EC, ELC and ERC give 0.2, C gives 0, S 0.15, SD and SDR 0.2, and SDB 0.3. SA and
        /// SAB give 0.1, or H/2 minus half of RotatedB once RotatedB is nonzero. Other codes such
        /// as AT or B keep 0 at this step.
        /// </summary>
        public virtual List<JoinConfigurationData> GetData()
        {
            List<JoinConfigurationData> joinConfigurationData = new List<JoinConfigurationData>();
            try
            {
                var subItems = ParseSubItems();

                foreach (var configurationItem in subItems)
                {
                    var transformationVector = XYZ.Zero;
                    double distance = 0;
                    switch (configurationItem.Axis)
                    {
                        case AxisType.X:
                            transformationVector = XDirection;
                            break;
                        case AxisType.Y:
                            transformationVector = YDirection;
                            break;
                        default:
                            break;
                    }
                    switch (configurationItem.ConfigurationType)
                    {
                        case ConfigType.E:
                        case ConfigType.EL:
                        case ConfigType.ER:
                        case ConfigType.ELR:
                            distance = SidedWidth / 2 + B / 2;
                            break;
                        case ConfigType.EC:
                        case ConfigType.ELC:
                        case ConfigType.ERC:
                            distance = SidedWidth / 2;
                            break;
                        case ConfigType.C:
                            distance = 0;
                            break;
                        case ConfigType.S:
                            distance = SidedWidth / 2 - B / 2;
                            break;
                        case ConfigType.SD:
                        case ConfigType.SDR:
                            distance = SidedWidth / 2 - B / 2 + Distance;
                            break;
                        case ConfigType.SDB:
                            distance = SidedWidth / 2 + B / 2 + Distance;
                            break;
                        case ConfigType.SA:
                            if(RotatedB==0)
                            {
                                distance = (H / 2 - B / 2);
                            }
                            else
                            {
                                distance = (H / 2 - RotatedB / 2);
                            }
                            break;
                        case ConfigType.SAB:
                            if(RotatedB==0)
                            {
                                distance = (H / 2 - B / 2);
                            }
                            else
                            {
                                distance = (H / 2 - RotatedB / 2);
                            }
                            break;
                    }
                    XYZ offsetVector = transformationVector * distance;
                    // EL and ELC point the offset along the negated axis direction, while ER and
                    // ERC keep the positive one.
                    if(configurationItem.ConfigurationType==ConfigType.EL||configurationItem.ConfigurationType==ConfigType.ELC)
                    {
                        offsetVector = transformationVector.Negate()*distance;
                    }

                    //Check if current configuration is ALLBEAMS_INCENTER for every axis and if the axis is X
                    if (TJoinTypeUtilities.IsAllBeamInCenterConfigurationType(ConfigurationString)&& configurationItem.Axis==AxisType.X)
                    {
                        offsetVector = XYZ.Zero;
                    }

                    // sideShift stays zero except for X entries, and it also serves as the mirror
                    // centre for the second vector.
                    XYZ sideShift = XYZ.Zero;
                    if (configurationItem.Axis == AxisType.X)
                    {
                        // Only the first Y entry with ELC or ERC counts. With SidedWidth 0.4,
                        // RotatedH 0.2 and B 0.1 the shift is 0.05 along Y, negated for ELC, and
                        // it is added on top of the X offset.
                        var ySideItem =
                        subItems.Find( x => x.Axis == AxisType.Y && (x.ConfigurationType==ConfigType.ELC|| x.ConfigurationType == ConfigType.ERC));
                        if (ySideItem != null)
                        {
                            if(ySideItem.ConfigurationType==ConfigType.ELC)
                            {
                                sideShift = YDirection.Negate() * ((SidedWidth - RotatedH) / 2 - B / 2);
                                offsetVector += sideShift;
                            }
                            else
                            {
                                sideShift = YDirection * ((SidedWidth - RotatedH) / 2 - B / 2);
                                offsetVector += sideShift;
                            }
                        }
                    }

                    // When any Y entry is AT, every Y entry's offset is replaced by RotatedH/2 +
                    // B/2 along positive Y. This overrides the distance and the EL/ELC direction
                    // chosen above.
                    if (configurationItem.Axis == AxisType.Y)
                    {
                        var anyATOnY = subItems.Any(x => x.Axis == AxisType.Y && x.ConfigurationType == ConfigType.AT);
                        if (anyATOnY)
                        {
                            offsetVector = YDirection * (RotatedH / 2 + B / 2);
                        }
                    }

                    List<JoinConfigurationSubItemsSubItem> configSubitems = new List<JoinConfigurationSubItemsSubItem>();
                    configSubitems.Add(new JoinConfigurationSubItemsSubItem(offsetVector));
                    // The second vector is the first one reflected about sideShift: a first offset
                    // of base+s gives s-base, so X members stay symmetric around the shifted
                    // centre. For Y entries sideShift is zero, so this is plain negation.
                    if (configurationItem.Count == 2)
                    {
                        configSubitems.Add(new JoinConfigurationSubItemsSubItem(sideShift * 2 - offsetVector));
                    }

                    var configData = new JoinConfigurationData(configurationItem, configSubitems);
                    joinConfigurationData.Add(configData);

                }
            }
            catch
            {
            }
            return joinConfigurationData;
        }
    }

    /// <summary>
    /// Summary flags derived from a parsed code list; the parameterless constructor leaves all
    /// flags false.
    /// </summary>
    public class JoinTypeInfo
    {
        private bool _isBlocking;
        public bool IsDistanceSecond { get; private set; }
        private bool _isDistance;
        private bool _isBlockingLength;
        private bool _isBlockingOffset;
        public bool IsVJoin;

        public bool IsBlocking
        {
            get { return _isBlocking; }
            set { _isBlocking = value; }
        }

        public bool IsDistance
        {
            get { return _isDistance; }
            set { _isDistance = value; }
        }

        public bool IsBlockingLength
        {
            get { return _isBlockingLength; }
            set { _isBlockingLength = value; }
        }

        public bool IsBlockingOffset
        {
            get { return _isBlockingOffset; }
            set { _isBlockingOffset = value; }
        }

        public JoinTypeInfo()
        {

        }

        public JoinTypeInfo(List<ConfigItem> configData)
        {
            if (configData != null)
            {
                // Blocking means any SAB, B or STB code, distance means any code of the SD family,
                // and IsDistanceSecond means SDD only.
                _isBlocking = configData.Any(x => x.ConfigurationType == ConfigType.SAB || x.ConfigurationType == ConfigType.B || x.ConfigurationType == ConfigType.STB);
                _isDistance = configData.Any(x => x.ConfigurationType == ConfigType.SD || x.ConfigurationType == ConfigType.SDR || x.ConfigurationType==ConfigType.SDB || x.ConfigurationType==ConfigType.SDD|| x.ConfigurationType == ConfigType.SDDD);
                IsDistanceSecond = configData.Any(x => x.ConfigurationType == ConfigType.SDD);

                // Blocking length needs blocking and no B code on the Z axis; the offset flag is
                // set to the same value.
                _isBlockingLength = _isBlocking && !configData.Any(x => x.Axis == AxisType.Z && x.ConfigurationType == ConfigType.B);
                _isBlockingOffset = _isBlockingLength;
        }
        }
    }

    /// <summary>
    /// One parsed entry: how many members (GetData treats 2 as a mirrored pair), the axis they
    /// shift along and their placement code.
    /// </summary>
    public class ConfigItem
    {
        private int _count;
        private AxisType _axis;
        private ConfigType _configurationType;

        public AxisType Axis
        {
            get { return _axis; }
            set { _axis = value; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public ConfigType ConfigurationType
        {
            get { return _configurationType; }
            set { _configurationType = value; }
        }

        public ConfigItem(int count, AxisType axis, ConfigType configurationType)
        {
            _count = count;
            _axis = axis;
            _configurationType = configurationType;
        }
    }

    /// <summary>
    /// Pairs a parsed entry with the translation vectors GetData computed for it, one per member.
    /// </summary>
    public class JoinConfigurationData
    {
        private ConfigItem _configSubItem;

        private List<JoinConfigurationSubItemsSubItem> _subItems;

        public List<JoinConfigurationSubItemsSubItem> SubItems
        {
            get { return _subItems; }
            set { _subItems = value; }
        }

        public ConfigItem ConfigSubItem
        {
            get { return _configSubItem; }
            set { _configSubItem = value; }
        }

        public JoinConfigurationData(ConfigItem configSubItem, List<JoinConfigurationSubItemsSubItem> subItems)
        {
            _configSubItem = configSubItem;
            _subItems = subItems;
        }
    }

    /// <summary>
    /// One member's translation from the join's reference point.
    /// </summary>
    public class JoinConfigurationSubItemsSubItem
    {
        private XYZ _translationVec;

        public XYZ TranslationVec
        {
            get { return _translationVec; }
            set { _translationVec = value; }
        }

        public JoinConfigurationSubItemsSubItem(XYZ translationVec)
        {
            _translationVec = translationVec;
        }
    }
}
