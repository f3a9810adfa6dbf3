/*
 * Builds, in one constructor, the fixed set of SMParameter descriptors that the sorting and
 * numbering code can offer. There are three kinds: calculated values keyed by "BID_"-prefixed
 * names, Revit built-in parameters keyed by their BuiltInParameter enum text, and one placeholder
 * result entry. Every descriptor passes SpecTypeId.Custom, a kind, a source (Instance, Type,
 * Family, Host, HostType or Space), two storage types, a key name, a caption and a closing boolean
 * flag. Captions come from Ac.Mui.Localization.GetString with an English fallback, or are null for
 * several built-in entries. A few entries get DisplayNamePostfix or UseDefaultName set after they
 * are built, so those settings exist only once the constructor has returned.
 */
namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    using DB = Autodesk.Revit.DB;
    /// <summary>
    /// Builds every parameter the sorting and numbering tools can offer; each field gets one fixed
    /// SMParameter instance in the constructor, so callers can compare fields by reference.
    /// </summary>
    public class SMPredefinedParameters
    {
        /// <summary>
        /// The fields are public and not readonly, so any caller can swap an entry after
        /// construction. Each SMPredefinedParameters object also builds its own instances, so
        /// matching entries from two objects are different references even when their contents are
        /// equal.
        /// </summary>
        public SMParameter ParameterSortMarkNumber;
        public SMParameter ParameterSortMarkSubNumber;
        /// <summary>
        /// This is the only entry of kind ParameterType.Parameter. Every other field is either
        /// Calculated or BuildInParameter, so code that branches on the kind sees this placeholder
        /// on its own path.
        /// </summary>
        public SMParameter ParameterSortMark;
        /// <summary>
        /// The six position fields form plus and minus pairs for X, Y and Z. Each is a calculated
        /// instance value with Double in both storage arguments and true as the closing flag.
        /// </summary>
        public SMParameter ParameterPositionX;
        public SMParameter ParameterPositionMinusX;
        public SMParameter ParameterPositionY;
        public SMParameter ParameterPositionMinusY;
        public SMParameter ParameterPositionZ;
        public SMParameter ParameterPositionMinusZ;
        /// <summary>
        /// This and ParameterGravityPoint are the two calculated position-style entries that use
        /// String in both storage arguments. The axis entries above use Double instead.
        /// </summary>
        public SMParameter ParameterByModelLines;
        /// <summary>
        /// The host level is a calculated String. The host offset on the next field is a built-in
        /// value read from the Host source, so each can be chosen separately.
        /// </summary>
        public SMParameter ParameterHostLevel;
        public SMParameter ParameterHostOffset;
        public SMParameter ParameterLevelName;
        public SMParameter ParameterLevelNumber;
        public SMParameter ParameterLevelElevation;
        /// <summary>
        /// The From and To room fields each pair a Number key with a Name key. All four use String
        /// in both storage arguments.
        /// </summary>
        public SMParameter ParameterFromRoomNumber;
        public SMParameter ParameterFromRoomName;
        public SMParameter ParameterToRoomNumber;
        public SMParameter ParameterToRoomName;
        public SMParameter ParameterRoomNumber;
        public SMParameter ParameterRoomName;
        public SMParameter ParameterRoomId;
        /// <summary>
        /// This is the only entry whose source is ParameterSource.Family. Its value is stored as
        /// Integer but is passed String as the second storage type.
        /// </summary>
        public SMParameter ParameterStructuralMaterialType;
        public SMParameter ParameterStructuralUsage;
        public SMParameter ParameterFamilyName;
        public SMParameter ParameterTypeName;
        public SMParameter ParameterElementId;
        public SMParameter ParameterElementUniqueId;
        public SMParameter ParameterHostFamilyName;
        public SMParameter ParameterHostTypeName;
        public SMParameter ParameterHostMark;
        public SMParameter ParameterHostElementId;
        public SMParameter ParameterSpaceName;
        public SMParameter ParameterSpaceNumber;
        public SMParameter ParameterSpaceZoneName;
        /// <summary>
        /// The name keeps its spelling as declared. Other code refers to the field by this exact
        /// identifier.
        /// </summary>
        public SMParameter ParameterInstanceLenght;
        public SMParameter ParameterFunction;
        public SMParameter ParameterGravityPoint;
        /// <summary>
        /// Statement order matters only where a property is set after construction. Each
        /// DisplayNamePostfix or UseDefaultName assignment must come after the matching new
        /// SMParameter call, because before it the field is still null.
        /// </summary>
        public SMPredefinedParameters()
        {
            // Calculated values are not read from the model; the "BID_" prefix keeps their names
            // apart from real Revit parameter names, so renaming one changes the key other code
            // looks up.
            this.ParameterSortMarkNumber = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Integer,
                SMParameter.ParameterStorageType.Integer,
                "BID_SortMarkNumber",
                Ac.Mui.Localization.GetString("SortMark_Parameter_SortMarkNumber", "Calculated: Sort Mark Number"),
                true);

            // The sub-number has the same layout as the sort mark number, Integer in both storage
            // arguments. It differs only in key and caption.
            this.ParameterSortMarkSubNumber = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Integer,
                SMParameter.ParameterStorageType.Integer,
                "BID_SortMarkSubNumber",
                Ac.Mui.Localization.GetString("SortMark_Parameter_SortMarkSubNumber", "Calculated: Sort Mark SubNumber"),
                true);

            // The name is a placeholder shown until a result parameter is chosen; it is a plain
            // String parameter, not a calculated one.
            this.ParameterSortMark = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Parameter,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "(Result parameter name)",
                "Instance: (Result parameter name)",
                true);

            // X and -X are kept as separate entries so a sort can run in either direction along
            // each axis without a separate reverse flag.
            this.ParameterPositionX = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                "BID_PositionX",
                Ac.Mui.Localization.GetString("SortMark_Parameter_PositionX", "Instance: Element position X"),
                true);

            // The minus X entry differs from the X entry only in key and caption. Nothing in this
            // constructor negates a coordinate.
            this.ParameterPositionMinusX = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                "BID_PositionMinusX",
                Ac.Mui.Localization.GetString("SortMark_Parameter_PositionMinusX", "Instance: Element position -X"),
                true);

            // The Y entry uses the same arguments as the X entry apart from key and caption.
            // Sorting by it in ascending order puts an element at Y = 1 before one at Y = 5.
            this.ParameterPositionY = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                "BID_PositionY",
                Ac.Mui.Localization.GetString("SortMark_Parameter_PositionY", "Instance: Element position Y"),
                true);

            // The minus Y entry uses the same arguments as the Y entry, with its own key
            // "BID_PositionMinusY". It is the entry to pick when the element at Y = 5 should come
            // before the one at Y = 1.
            this.ParameterPositionMinusY = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                "BID_PositionMinusY",
                Ac.Mui.Localization.GetString("SortMark_Parameter_PositionMinusY", "Instance: Element position -Y"),
                true);

            // The Z entry follows the same pattern, a calculated instance Double with true as the
            // closing flag.
            this.ParameterPositionZ = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                "BID_PositionZ",
                Ac.Mui.Localization.GetString("SortMark_Parameter_PositionZ", "Instance: Element position Z"),
                true);

            // This is the last of the six axis entries. It is the minus counterpart of Z, keyed
            // "BID_PositionMinusZ".
            this.ParameterPositionMinusZ = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                "BID_PositionMinusZ",
                Ac.Mui.Localization.GetString("SortMark_Parameter_PositionMinusZ", "Instance: Element position -Z"),
                true);

            // Position by model lines is stored as a string, so it orders as text rather than as a
            // number.
            this.ParameterByModelLines = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_ByModelLines",
                Ac.Mui.Localization.GetString("SortMark_Parameter_ByModelLines", "Instance: Element position by model lines"),
                true);

            // The host level is calculated rather than built-in, so its key "BID_HostLevel" never
            // matches a real Revit parameter name.
            this.ParameterHostLevel = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_HostLevel",
                Ac.Mui.Localization.GetString("SortMark_Parameter_HostLevel", "Instance: Host Level"),
                true);

            // Built-in parameters are stored by enum name (BuiltInParameter.ToString()), not by
            // numeric value. The value is read from the host element as a Double but compared as a
            // String.
            this.ParameterHostOffset = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Host,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1114132)).ToString(),
                Ac.Mui.Localization.GetString("SortMark_Parameter_HostLevelOffset", "Instance: Host Level Offset"),
                true);

            // The level and room entries below pass false as the last argument where the position
            // entries pass true; code that reads that flag depends on this split.
            this.ParameterLevelName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_Level:Name",
                Ac.Mui.Localization.GetString("SortMark_Parameter_LevelName", "Instance: Level - Name"),
                false);

            // The level number is an Integer taken from the level name, so levels with numeric
            // names sort 2 before 10 instead of in text order.
            this.ParameterLevelNumber = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Integer,
                SMParameter.ParameterStorageType.Integer,
                "BID_Level:Number",
                Ac.Mui.Localization.GetString("SortMark_Parameter_LevelNumber", "Instance: Level - Number (from Name)"),
                false);

            // Elevation uses Double in both storage arguments, so levels order by number: -1.5
            // comes before 3.0. Ordering by the level name entry instead follows text.
            this.ParameterLevelElevation = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                "BID_Level:Elevation",
                Ac.Mui.Localization.GetString("SortMark_Parameter_LevelElevation", "Instance: Level - Elevation"),
                false);

            // The From Room number is a String in both storage arguments. That keeps values such
            // as "A-101" possible, but it means the number is not treated as an integer here.
            this.ParameterFromRoomNumber = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_FromRoom:Number",
                Ac.Mui.Localization.GetString("SortMark_Parameter_FromRoomNumber", "Instance: From Room - Number"),
                false);

            // The From Room name has the same layout as the number entry above. Only the key and
            // caption differ.
            this.ParameterFromRoomName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_FromRoom:Name",
                Ac.Mui.Localization.GetString("SortMark_Parameter_FromRoomName", "Instance: From Room - Name"),
                false);

            // The To Room entries mirror the From Room pair. They differ only by the "BID_ToRoom:"
            // prefix in the key.
            this.ParameterToRoomNumber = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_ToRoom:Number",
                Ac.Mui.Localization.GetString("SortMark_Parameter_ToRoomNumber", "Instance: To Room - Number"),
                false);

            // The To Room name, like the other room entries, passes false as the closing flag.
            this.ParameterToRoomName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_ToRoom:Name",
                Ac.Mui.Localization.GetString("SortMark_Parameter_ToRoomName", "Instance: To Room - Name"),
                false);

            // These room entries use the "BID_Room:" prefix. That keeps them apart from the From
            // and To room keys, so all three can be offered together.
            this.ParameterRoomNumber = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_Room:Number",
                Ac.Mui.Localization.GetString("SortMark_Parameter_RoomNumber", "Instance: Room - Number"),
                false);

            this.ParameterRoomName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_Room:Name",
                Ac.Mui.Localization.GetString("SortMark_Parameter_RoomName", "Instance: Room - Name"),
                false);

            // The room id is a calculated String keyed "BID_Room:Id". By contrast,
            // ParameterElementId is a built-in entry with Integer as its second storage type.
            this.ParameterRoomId = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_Room:Id",
                Ac.Mui.Localization.GetString("SortMark_Parameter_RoomId", "Instance: Room - Id"),
                false);

            // No display name is given here (null), so the caption comes from elsewhere; a value
            // stored as Integer is compared as its String form.
            this.ParameterStructuralMaterialType = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Family,
                SMParameter.ParameterStorageType.Integer,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1001550)).ToString(),
                null,
                false);

            // Like the material type entry, this stores an Integer and passes String as the second
            // storage type. It is read from the Instance source rather than Family, and it gets
            // the "*" postfix after construction.
            this.ParameterStructuralUsage = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Integer,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1001381)).ToString(),
                null,
                false);

            // Назначить свойство постфикса
            this.ParameterStructuralUsage.DisplayNamePostfix = "*";

            // Family and type names are read from the element type, not the instance; the host
            // versions below use the same built-in ids with source HostType.
            this.ParameterFamilyName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Type,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1002002)).ToString(),
                null,
                false);

            // The type name differs from ParameterFamilyName only in the built-in enum value. Both
            // are read from the Type source with String in both storage arguments.
            this.ParameterTypeName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Type,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1002001)).ToString(),
                null,
                false);

            // ElementId is compared as Integer. The host ID entry uses the same built-in name with
            // source Host, so the two differ only by source.
            this.ParameterElementId = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.ElementId,
                SMParameter.ParameterStorageType.Integer,
                DB.BuiltInParameter.ID_PARAM.ToString(),
                null,
                false);

            // The unique id is taken as a calculated String under "BID_UniqueId", unlike the
            // element id entry, which is a built-in.
            this.ParameterElementUniqueId = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_UniqueId",
                Ac.Mui.Localization.GetString("SortMark_Parameter_UniqueId", "Instance: Unique Id"),
                false);

            // The key text here equals that of ParameterFamilyName, because both convert the same
            // enum value. A lookup keyed on name alone would find both, so the HostType source is
            // what tells them apart.
            this.ParameterHostFamilyName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.HostType,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1002002)).ToString(),
                null,
                false);

            // The key text here also equals that of ParameterTypeName. Only the HostType source
            // separates the host type name from the element's own type name.
            this.ParameterHostTypeName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.HostType,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1002001)).ToString(),
                null,
                false);

            // The host mark uses ALL_MODEL_MARK from the Host source, stored and compared as
            // String. The element's own mark has no entry among these fields.
            this.ParameterHostMark = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Host,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                DB.BuiltInParameter.ALL_MODEL_MARK.ToString(),
                null,
                false);

            // ElementId is the first storage type and Integer the second, matching
            // ParameterElementId exactly apart from the source.
            this.ParameterHostElementId = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Host,
                SMParameter.ParameterStorageType.ElementId,
                SMParameter.ParameterStorageType.Integer,
                DB.BuiltInParameter.ID_PARAM.ToString(),
                null,
                false);

            // Space values are read from the space that holds the element, so elements without a
            // space get no value.
            this.ParameterSpaceName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Space,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1006901)).ToString(),
                null,
                false);

            // The space number is a String in both storage arguments, like the space name above
            // it.
            this.ParameterSpaceNumber = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Space,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1006900)).ToString(),
                null,
                false);

            // The zone name is also read through the Space source rather than from the element
            // itself.
            this.ParameterSpaceZoneName = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Space,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1114384)).ToString(),
                null,
                false);

            // The closing flag is true here, the same as for the position entries. Apart from
            // ParameterHostOffset, this is the only built-in entry that passes true.
            this.ParameterInstanceLenght = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.Double,
                SMParameter.ParameterStorageType.Double,
                ((DB.BuiltInParameter)(-1001375)).ToString(),
                Ac.Mui.Localization.GetString(
                    "SortMark_Parameter_ColumnLength",
                    "Instance: Column Length"),
                true);

            // Turned off so the localized "Column Length" caption is shown instead of the built-in
            // parameter's default name.
            this.ParameterInstanceLenght.UseDefaultName = false;

            // The function value is stored as Integer with String as the second storage type and
            // is read from the Type source. Among all fields, only this entry and
            // ParameterStructuralUsage get the "*" postfix.
            this.ParameterFunction = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.BuildInParameter,
                SMParameter.ParameterSource.Type,
                SMParameter.ParameterStorageType.Integer,
                SMParameter.ParameterStorageType.String,
                ((DB.BuiltInParameter)(-1001006)).ToString(),
                null,
                false);

            // Назначить свойство постфикса
            this.ParameterFunction.DisplayNamePostfix = "*";

            // Calculated from the element's shape; stored as a String like the model-line
            // position.
            this.ParameterGravityPoint = new SMParameter(
                DB.SpecTypeId.Custom,
                SMParameter.ParameterType.Calculated,
                SMParameter.ParameterSource.Instance,
                SMParameter.ParameterStorageType.String,
                SMParameter.ParameterStorageType.String,
                "BID_ByGravityPoint",
                Ac.Mui.Localization.GetString("SortMark_Parameter_ByGravityPoint", "Instance: by Shape"),
                true);
        }
    }
}
