/*
 * Describes a Revit parameter that can take part in a sort mark: how to find it on an element and
 * how to compare it with others. It also defines a list type that manages sets of these
 * parameters. Identity comes from ID(), a string built from source, type, storage type, display
 * type and internal name. Equals, GetHashCode, == and List.Contains all go through that string,
 * while IsEqual also checks the unit type. The internal name doubles as a built-in parameter name:
 * when it parses as a BuiltInParameter, lookups and labels use that enum member. The value
 * provider and int converter are XmlIgnore and have to be set again after loading.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    [Serializable]
    public class SMParameter : IEquatable<SMParameter>
    {
        public enum ParameterType
        {
            NotDefined,
            Parameter,
            BuildInParameter,
            Calculated
        }

        public enum ParameterStorageType
        {
            Undefined,
            Integer,
            Double,
            String,
            ElementId
        }

        public enum ParameterSource
        {
            NotDefined = 0,
            Instance = 1,
            Type = 2,
            Family = 3,
            Host = 4,
            HostType = 5,
            Space = 6,
            InstanceShared = 7,
            TypeShared = 8
        }

        public enum ParameterModificationOption
        {
            ByParameterType,
            EnableLettersAndDigits
        }

        /// <summary>
        /// DisplaySystemType compares BiP against this constant to report this one parameter as
        /// String even though its display type is Integer.
        /// </summary>
        private const BuiltInParameter LocationMarkParameter = (BuiltInParameter)(-1002053);

        public ParameterType Type;
        public ParameterStorageType StorageType;
        public ParameterStorageType DisplayType;
        public ParameterModificationOption ModifyOption;
        public ParameterSource Source;
        /// <summary>
        /// Not serialized, so after loading it takes its initializer value, true.
        /// </summary>
        [XmlIgnore] public bool UseDefaultName = true;
        public string DisplayNamePostfix;
        public bool Exists;

        [XmlIgnore]
        public string FullGuid { get { return InternalName + "-" + Source.ToString() + "-" + Type.ToString(); } }

        [XmlIgnore]
        public ForgeTypeId DefinitionParameterType
        {
            get { return _definitionParameterType; }
            set { _definitionParameterType = value; }
        }

        private ForgeTypeId _definitionParameterType = new();

        public ForgeTypeId ParameterUnitType = new();

        private string _internalName = "Internal name";
        public string InternalName
        {
            get { return _internalName; }
            set { _internalName = value; }
        }

        [XmlIgnore]
        public string InternalDisplayName
        {
            get
            {
                // Built-in parameters show Revit's localized label, and all others show the raw
                // internal name.
                var biP = BiP;
                if (biP != BuiltInParameter.INVALID)
                    return LabelUtils.GetLabelFor(biP);
                else
                    return InternalName;
            }
        }

        [XmlIgnore]
        public BuiltInParameter BiP
        {
            get
            {
                BuiltInParameter biP = BuiltInParameter.INVALID;
                // Parsing ignores case, so "all_model_mark" and "ALL_MODEL_MARK" resolve to the
                // same member. Any name that fails to parse counts as INVALID, meaning a
                // non-built-in parameter.
                if (!Enum.TryParse(_internalName, true, out biP))
                    biP = BuiltInParameter.INVALID;
                return biP;
            }
        }

        private string _displayName = "Display name";
        public string DisplayName
        {
            // The stored name excludes the postfix, and the getter appends it on each read.
            get { return _displayName + DisplayNamePostfix; }
            set { _displayName = value; }
        }

        [XmlIgnore]
        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        [XmlIgnore]
        public Func<object, int> ValueToIntConverter { get; set; }

        /// <summary>
        /// With getSourceElement set, GetParameterElementSource chooses the element to read from
        /// and can change the shared flag through its ref argument. A built-in parameter is fetched
        /// by its enum member. Any other parameter is fetched by name, and searchAsShared picks the
        /// lookup that also considers shared parameters.
        /// </summary>
        public Parameter this[Element e, bool getSourceElement, bool shared, bool searchAsShared]
        {
            get
            {
                Parameter parameter = null;
                var usedShered = shared;
                Element element = getSourceElement ? SMParameterReader.GetParameterElementSource(this, e, ref usedShered) : e;
                if (BiP == BuiltInParameter.INVALID)
                {
                    parameter = searchAsShared ? ParameterUtilsAc.GetParameterProjectOrShared(element, InternalName, usedShered) : ParameterUtilsAc.GetParameter(element, InternalName);
                }
                else
                {
                    parameter = ParameterUtilsAc.GetParameter(element, BiP);
                }
                return parameter;
            }
        }

        public SMParameter()
        {

        }

        public SMParameter(ForgeTypeId unitType, ParameterType type, ParameterSource source, ParameterStorageType storageType, ParameterStorageType displayType, string internalName, string displayName, bool exists)
        {
            ParameterUnitType = unitType;
            Type = type;
            Source = source;
            StorageType = storageType;
            DisplayType = displayType;
            InternalName = internalName;
            DisplayName = displayName;
            Exists = exists;

            // The four room names listed here keep their display names without the asterisk.
            if (internalName != "BID_FromRoom:Number" && internalName != "BID_FromRoom:Name"
                && internalName != "BID_ToRoom:Number" && internalName != "BID_ToRoom:Name")
                DisplayName = DisplayName + "*"; //to differentiate params, with the same names from api and not api
        }

        public Type DisplaySystemType()
        {
            // Maps the display type to a CLR type. Undefined and ElementId fall through to the
            // default case and throw.
            switch (DisplayType)
            {
                case ParameterStorageType.Double:
                    return typeof(Double);
                case ParameterStorageType.Integer:
                    if (BiP == LocationMarkParameter)
                        return typeof(String);
                    else
                        return typeof(Int32);
                case ParameterStorageType.String:
                    return typeof(String);
                default: throw new Exception(" type not defined");

            }
        }

        public Type StorageSystemType()
        {
            // This has no location-mark exception, unlike DisplaySystemType. Undefined and
            // ElementId throw here as well.
            switch (StorageType)
            {
                case ParameterStorageType.Double:
                    return typeof(Double);
                case ParameterStorageType.Integer:
                    return typeof(Int32);
                case ParameterStorageType.String:
                    return typeof(String);
                default: throw new Exception(" type not defined");
            }
        }

        public static bool operator ==(SMParameter a, SMParameter b)
        {
            // ReferenceEquals makes two nulls equal, and the null check stops Equals from being
            // called on a null. Any exception raised by Equals is swallowed and reported as not
            // equal.
            try
            {
                if (ReferenceEquals(a, b))
                {
                    return true;
                }
                if (a is null || b is null)
                {
                    return false;
                }
                return a.Equals(b);
            }
            catch
            {

            }
            return false;
        }

        public static bool operator !=(SMParameter a, SMParameter b)
        {
            return !(a == b);
        }

        public bool IsEqual(SMParameter other)
        {
            // Stricter than Equals because it also compares ParameterUnitType. Display name and
            // Exists are ignored.
            if (other != null && Type == other.Type && StorageType == other.StorageType && DisplayType == other.DisplayType && Source == other.Source && ParameterUnitType == other.ParameterUnitType && InternalName == other.InternalName)
                return true;
            return false;
        }

        public MyListBoxItem ToListBoxItem()
        {
            return new MyListBoxItem(this, DisplayName);
        }

        /// <summary>
        /// Matches on either the raw internal name or its label. If both fail and the argument
        /// parses as a built-in parameter whose label equals InternalDisplayName, InternalName is
        /// overwritten with the argument. This check can therefore change the parameter and its ID.
        /// </summary>
        public bool IsInternalNameEqual(string internalName)
        {
            var equal = InternalName == internalName || InternalDisplayName == internalName;
            //For data that has been used in the older versions
            if (!equal)
            {
                if (Enum.TryParse(internalName, true, out BuiltInParameter biP))
                    if (LabelUtils.GetLabelFor(biP) == InternalDisplayName)
                    {
                        InternalName = internalName;
                        equal = true;
                    }
            }

            return equal;
        }

        public SMParameter Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the ForgeTypeId objects, the value
            // provider and the converter delegate with the original.
            return (SMParameter)this.MemberwiseClone();
        }
        #region IEquatable members
        public override int GetHashCode()
        {
            // Hashing and equality both use the ID string, so parameters that are equal by Equals
            // land in the same hash bucket.
            return ID().GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            return this.Equals(obj as SMParameter);
        }

        public bool Equals(SMParameter? other)
        {
            if (other == null)
                return false;
            return ID() == other.ID();
        }
        #endregion
        public SMParameterId ID()
        {
            // For example, Source Instance, Type Parameter, String storage and display types, and
            // internal name "Comments" give "Instance-Parameter-String-String-Comments". Unit type
            // and display name play no part.
            return new SMParameterId(this.Source.ToString() + "-" + this.Type.ToString() + "-"
                + this.StorageType.ToString() + "-" + this.DisplayType.ToString() + "-" + this.InternalName);
        }

        public bool AreEqualByDisplayName(SMParameter other)
        {
            // A looser match used when the ID lookup fails. Type is not compared, and the names
            // match if the display names agree or any pairing of internal names and labels agrees.
            return Source == other.Source && StorageType == other.StorageType && DisplayType == other.DisplayType && (DisplayName == other.DisplayName || AreInternalNamesEqual(other));
        }

        private bool AreInternalNamesEqual(SMParameter other)
        {
            return InternalName == other.InternalName || InternalDisplayName == other.InternalName || InternalName == other.InternalDisplayName || InternalDisplayName == other.InternalDisplayName;
        }

        public override string ToString()
        {
            return this.DisplayName;
        }
    }

    /// <summary>
    /// Wraps the ID string with value equality, so IDs are compared and hashed by content rather
    /// than by reference.
    /// </summary>
    public class SMParameterId
    {
        public string Value;

        public SMParameterId()
        { }
        public SMParameterId(string value)
        {
            Value = value;
        }
        public override bool Equals(object obj)
        {
            return obj is SMParameterId && ((SMParameterId)obj).Value == this.Value;
        }

        public static bool operator ==(SMParameterId param1, SMParameterId param2)
        {
            return param1.Equals(param2);
        }

        public static bool operator !=(SMParameterId param1, SMParameterId param2)
        {
            return !(param1 == param2);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

    }

    [Serializable]
    public class SMParameters : List<SMParameter>
    {
        public SMParameters() : base()
        {

        }

        public SMParameters(MyListBoxItems items) : this()
        {
            foreach (var item in items)
                Add(item.Key as SMParameter);
        }

        /// <summary>
        /// Scans the list in order and returns the first parameter whose ID string matches, or
        /// null.
        /// </summary>
        public SMParameter GetItem(SMParameterId ID)
        {
            foreach (SMParameter param in this)
            {
                if (param.ID().Value == ID.Value)
                    return param;
            }
            return null;
        }

        /// <summary>
        /// Replaces the first parameter with the given ID. Nothing changes when no parameter
        /// matches.
        /// </summary>
        public void SetItem(SMParameterId id, SMParameter value)
        {
            var index = FindIndex(p => p.ID().Value == id.Value);
            if (index >= 0)
                this[index] = value;
        }

        public MyListBoxItems ToMyListBoxItems()
        {
            MyListBoxItems items = new MyListBoxItems();
            foreach (var param in this)
            {
                items.Add(param.ToListBoxItem());
            }
            return items;
        }

        /// <summary>
        /// Contains uses the IEquatable Equals, so a duplicate is detected by its ID, not by
        /// reference.
        /// </summary>
        public void AddIfNotContains(SMParameter param)
        {
            if (!Contains(param))
                Add(param);

        }

        public void AddRangeIfNotContains(SMParameters @params)
        {
            foreach (var param in @params)
                if (!Contains(param))
                    Add(param);
        }

        /// <summary>
        /// Same matching as SMMark.FixAndRemoveNonAvailable, first by ID and then by display name.
        /// Here the list entries themselves are replaced with the available instances.
        /// </summary>
        public void FixAndRemoveNonAvailable(SMParameters availableParams)
        {
            SMParameters delParams = new SMParameters();
            for (int i = 0; i <= this.Count - 1; i++)
            {
                var param = this[i];
                var equalParam = availableParams.Find(x => x.Equals(param));
                if (equalParam == null)
                    equalParam = availableParams.Find(x => x.AreEqualByDisplayName(param));
                if (equalParam == null)
                    delParams.Add(param);
                else
                    this[i] = equalParam;
            }
            foreach (var param in delParams)
                this.Remove(param);
        }

        public void RemoveNotExisting()
        {
            SMParameters delParams = new SMParameters();
            // Parameters to remove are collected first, because removing from a List while
            // enumerating it with foreach throws InvalidOperationException.
            foreach (var param in this)
            {
                if (!param.Exists)
                    delParams.Add(param);
            }
            foreach (var param in delParams)
                this.Remove(param);
        }
    };
}
