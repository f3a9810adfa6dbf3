using Autodesk.Revit.DB;

using EltaTo.BimCore.Enums;
using EltaTo.BimCore.ExtensionMethods;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.BimCore.Services.Parameters.ValueChecking;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueChecking;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using System.Diagnostics;

namespace EltaTo.BimCore.Models.Parameters
{
    
    /// <summary>
    /// Represents a Revit-like parameter for a specific BimElement.
    /// This class mirrors the behavior of the Revit API's Parameter class.
    /// </summary>
    [DebuggerDisplay("Name = {Name},  Params = {BiP}, Uids = {_uid}")]
    
    public class ParamInfoCustom : IParamInfoCustom
    {
        /// <summary>
        /// When set by SetActualParamInfo, most properties read from this real parameter and their
        /// setters write to both it and the local field.
        /// </summary>
        private IParamInfo? _paramInfo;
        private string? _name;
        /// <summary>
        /// INVALID means no built-in parameter is mapped.
        /// </summary>
        private BuiltInParameter _biP = BuiltInParameter.INVALID; // Added to inject BuiltInParameter for Name mapping.
        // Represents a param info we foisted on one of our guid  parameter so that we can substitute this paramInfo with the one already existing on a model
        // e.g. width with the custom param info calculted for Arebic transformer stations
        private BuiltInParameter _originalBiP = BuiltInParameter.INVALID;
        private Parameter? _p;
        private string? _uid;
        private ForgeTypeId _type = new ForgeTypeId();
        private ForgeTypeId _ut = new ForgeTypeId();
        private ForgeTypeId _dut = new ForgeTypeId();
        private ForgeTypeId _biPg = new ForgeTypeId();

        /// <summary>
        /// IsParamValidForElement can be overriden as a delegate. Otherwise only param info will be checked for validity.
        /// Only needed when param info is family type param info being checked againt Revit Element
        /// </summary>
        public Predicate<IBimElement?>? IsParamValidForElement;

        #region "ParamInfoCustom Properties"

        /// <summary>
        /// Validates values provided by providers after value retrieval.
        /// ValueChecker can be "injected".
        /// </summary>
        private IValueCheckForObject _valueChecker = new EmptyValueChecker();

        #region "Converters"
        /// <summary>
        /// This converter converts very unusual value to UI value and setting back
        /// For example parameter "FAMILY_VERSION" of unusual transformer familes returns version as 
        /// Major.Minor. ValueConverterFromApi converts to string: Family versioin 5.0
        /// Used in SetValue() to convert UI value to Api value
        /// </summary>
        private IValueConverter<object, object> _valueConverterToApi = new EmptyValueConverter();
        private IValueConverter<object, object> _valueConverterFromApi = new EmptyValueConverter();

        /// <summary>
        /// Additional converter which can be useful in case of additional convertion of api value to UI value
        /// For example Door_No needs converting into int because Revit API contains door number as string
        /// All numbers are left aligned in UI hence integer door no need to be inetrnally converted to int
        /// </summary>
        public IValueConverter<object, object> AdditionalInternalConverter { get; set; } = new EmptyValueConverter();
        #endregion

        /// <summary>
        /// The empty comparer stays in effect until a real comparer is assigned.
        /// </summary>
        private ICriteriaComparer<Element, Parameter, object> _criteriaComparer = new EmptyCriteriaComparer<Element, Parameter>();

        #endregion

        #region "Params' properties"
        public string? Name
        {
            // The actual parameter's name wins, and the local name is the fallback only when that
            // name is null.
            get => _paramInfo?.Name ?? _name;
            set
            {
                _name = value;
                if (_paramInfo != null)
                {
                    _paramInfo.Name = value;
                }
            }

        }

        public List<string>? AlternativeNames { get; set; }

        public Func<IBimElement?, object?>? PropertyValueProvider { get; set; }

        public Action<IBimElement?, object?>? PropertyValueSetter { get; set; }
        /// <summary>
        /// The hash uses Uid only, so it changes once an actual parameter with another Uid is
        /// attached. Alternative uids and names, which Equals also uses, play no part in it; no
        /// Uid gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            return Uid?.GetHashCode() ?? 0;
        }

        public Parameter? P
        {
            get => _paramInfo?.P ?? _p;
            set
            {
                _p = value;
                if (_paramInfo != null)
                {
                    _paramInfo.P = value;
                }
            }
        }

  
      
        
        /// <summary>
        /// The display label. A custom source gives the name plus "*", for example "Width*". An
        /// undefined source gives the bare name. Any other source gives "Name : SourceName".
        /// </summary>
        public string NameSource
        {
            get
            {
                // "Calculated" are always custom and should corresponds to BimElement, so no source name
                if (Source.IsCustom() == true)
                {
                    // A blank name gives an empty label, not a lone "*".
                    return string.IsNullOrWhiteSpace(Name) == false
                        ? Name + "*"
                        : "";
                }

                if (_paramInfo != null)
                {
                    return _paramInfo.NameSource;
                }

                return Source == ParameterSource.NotDefined ? (Name ?? "") : (Name + " : " + SourceName);
            }
        }



        public string SourceName
        {
            get
            {


                if (_paramInfo != null)
                {
                    return _paramInfo.SourceName;
                }

                // Reads the enum's Description attribute, for example "Instance (Shared)" for
                // InstanceShared.
                return Source.GetDescription();
            }
        }

        public string Uid
        {
            get => _paramInfo?.Uid ?? _uid;
            set
            {
                _uid = value;
                if (_paramInfo != null)
                {
                    _paramInfo.Uid = value;
                }
            }
        }

        

        /// <summary>
        /// Represents a list of alternative uids. Often provisional solution, as it was better to have uids in the first place,
        /// but it is not possible to reassign them.
        /// </summary>
        public List<string> AlternativeUids { get; set; } = new List<string>();

    

        public StorageType ParamStorageType
        {
            get => _paramInfo != null ? _paramInfo.ParamStorageType : _paramStorageType;
            set
            {
                _paramStorageType = value;
                if (_paramInfo != null)
                {
                    _paramInfo.ParamStorageType = value;
                }
            }
        }

        private StorageType _paramStorageType = StorageType.None;

        /// <summary>
        /// This is not forwarded to the actual parameter, so it keeps the custom value after
        /// substitution.
        /// </summary>
        public ParameterValueType ValueType
        {
            get => _valueType;
            set => _valueType = value;
        }

        private ParameterValueType _valueType = ParameterValueType.NotDefined;
        private Enumerations.DisplayGroupType _displayGroup = Enumerations.DisplayGroupType.None;

        public Enumerations.DisplayGroupType DisplayGroup
        {
            get => _paramInfo != null ? _paramInfo.DisplayGroup : _displayGroup;
            set
            {
                _displayGroup = value;
                if (_paramInfo != null)
                {
                    _paramInfo.DisplayGroup = value;
                }
            }
        }
        private ParameterSource _source = ParameterSource.NotDefined;

        /// <summary>
        /// The getter always returns the local source, even after substitution. Only the setter
        /// also writes through.
        /// </summary>
        public ParameterSource Source
        {
            get => _source;
            set
            {
                _source = value;
                if (_paramInfo != null)
                {
                    _paramInfo.Source = value;
                }
            }
        }

  

        #region "Built in parameters and type ids"
        public BuiltInParameter BiP
        {
            get => _paramInfo != null ? _paramInfo.BiP : _biP;
            set
            {
                _biP = value;

                if (_paramInfo != null)
                {
                    _paramInfo.BiP = value;
                }
            }
        }

        public BuiltInParameter OriginalBiP
        {
            get => _originalBiP;
            set => _originalBiP = value;
        }
        public ForgeTypeId Type
        {
            get => _paramInfo?.Type ?? _type;
            set
            {
                _type = value;

                if (_paramInfo != null)
                {
                    _paramInfo.Type = value;
                }
            }
        }
        /// <summary>
        /// Unit type id. https://thebuildingcoder.typepad.com/blog/2016/06/typeids-for-parameter-specs-and-units.html
        /// </summary>
        public ForgeTypeId UT
        {
            get => _paramInfo?.UT ?? _ut;
            set
            {
                _ut = value;

                if (_paramInfo != null)
                {
                    _paramInfo.UT = value;
                }
            }
        }
        public ForgeTypeId DUT
        {
            get => _paramInfo?.DUT ?? _dut;
            set
            {
                _dut = value;

                if (_paramInfo != null)
                {
                    _paramInfo.DUT = value;
                }
            }
        }
        /// <summary>
        /// Read-only. Without an actual parameter it is an empty ForgeTypeId.
        /// </summary>
        public ForgeTypeId BiPG => _paramInfo?.BiPG ?? _biPg;

        /// <summary>
        /// The extra value provider for the parameter. Gets data from element only.
        /// Used only if other parameters cannot provide value to the underlying element
        /// </summary>
        public IValueGeterAndSetter<Element?, Parameter?, object?>? UnderlingElementParameterProvider { get; set; }

        private IValueGeterAndSetter<Element?, Parameter?, object?>? _parameterProvider;

        /// <summary>
        /// The value provider for the parameter. Gets data from element only.
        /// In case of element/instance parameter works with ParameterProvider
        /// In case of internal property works with PropertyValueProvider
        /// </summary>
        public IValueGeterAndSetter<Element?, Parameter?, object?>? ParameterProvider
        {
            // The actual parameter's provider takes priority. The local provider is used only when
            // the actual one is null or absent.
            get => _paramInfo?.ParameterProvider ?? _parameterProvider;
            
            set
            {
                _parameterProvider = value;
                if (_paramInfo != null)
                {
                    _paramInfo.ParameterProvider = value;
                }
            }
        }

        /// <summary>
        /// Parameter group name
        /// </summary>
        public string Group => _paramInfo?.Group ?? GetParamInfoType().GetDescription();
        /// <summary>
        /// ForgeTypeId of group name
        /// </summary>
        public string BiPgId => _paramInfo?.BiPgId ?? this.GetParamInfoType().ToString();


        private bool _isShared;
        public bool IsShared => _paramInfo == null ? _isShared : _paramInfo.IsShared;

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            get => _paramInfo == null ? _isReadOnly : _paramInfo.IsReadOnly;
            set
            {
                _isReadOnly = value;

                if (_paramInfo != null)
                {
                    _paramInfo.IsReadOnly = value;
                }
            }
        }

        /// <summary>
        /// The actual parameter's checker is used only when it is non-empty, so an empty checker
        /// there does not hide a local one.
        /// </summary>
        public IValueCheckForObject ValueChecker
        {
            get => _paramInfo != null && _paramInfo.ValueChecker.IsNonEmptyOrNull()
                ? _paramInfo.ValueChecker
                : _valueChecker;
            set
            {
                _valueChecker = value;

                if (_paramInfo != null)
                {
                    _paramInfo.ValueChecker = value;
                }
            }
        }

        public IValueConverter<object, object> ValueConverterToApi
        {
            get => _paramInfo != null && _paramInfo.ValueConverterToApi.IsNonEmptyOrNull()
                ? _paramInfo.ValueConverterToApi
                : _valueConverterToApi;
            set
            {
                _valueConverterToApi = value;

                if (_paramInfo != null)
                {
                    _paramInfo.ValueConverterToApi = value;
                }
            }
        }

        public IValueConverter<object, object> ValueConverterFromApi
        {
            get => _paramInfo != null && _paramInfo.ValueConverterFromApi.IsNonEmptyOrNull()
                ? _paramInfo.ValueConverterFromApi
                : _valueConverterFromApi;
            set
            {
                _valueConverterFromApi = value;

                if (_paramInfo != null)
                {
                    _paramInfo.ValueConverterFromApi = value;
                }
            }
        }

        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer
        {
            get => _paramInfo != null && _paramInfo.CriteriaComparer.IsNonEmptyOrNull()
                ? _paramInfo.CriteriaComparer
                : _criteriaComparer;
            set
            {
                _criteriaComparer = value;

                if (_paramInfo != null)
                {
                    _paramInfo.CriteriaComparer = value;
                }
            }
        }

        /// <summary>
        /// The value provider for the element. Checks for empty (null or whitespace)value.
        /// Accepts null element, in this case return null by default.
        /// </summary>
        /// <param name="e"></param>
        public object? this[Element? e, bool apiValue, bool appendUnitSymbol, bool useAdditionalConverter = false]
        {
            get
            {

                object? result = null;

                // Param info doesn't always have element provider e.g. ProjectInformation in family param info/file param info
                // it's just empty at the moment. must be initialised along with Calculated and similar params.
                if (_paramInfo != null && e != null)
                {
                      // Once an actual parameter is attached, only its provider is asked, even
                      // when that provider is null.
                      result = _paramInfo.ParameterProvider?.Provide(e);
                }
                else if (e != null && ParameterProvider != null)
                {
                    result = ParameterProvider?.Provide(e);
                }


            


                // Additional conversion
                // If Api value is required (usually for schedules storing etc) then have additional converter
                // as priority. However if additional converter is not for api values then usual converter.
                if (result != null && apiValue == true && useAdditionalConverter == true && AdditionalInternalConverter != null)
                {
                    result = AdditionalInternalConverter.Convert(result, appendUnitSymbol);
                }

                else if (result != null && apiValue == false && ValueConverterFromApi != null)
                {
                    result = ValueConverterFromApi.Convert(result, appendUnitSymbol);
                }
                return result;
            }

            set
            {
                var v = value;

                // A UI value is turned into its API form before the provider writes it.
                if (apiValue == false && ValueConverterToApi != null)
                {

                    v = ValueConverterToApi.Convert(value, true);
                }

                if (_paramInfo != null)
                {
                    _paramInfo.ParameterProvider?.SetValue(e, v);
                }
                else if (ParameterProvider != null)
                {
                    ParameterProvider.SetValue(e, v);
                }
            }
        }


        /// <summary>
        /// The value provider for the bim element
        /// Will first check for element value and then for property value
        /// If element has element, then will attempt to retrieve a value from element, first via param info and
        /// then via value provider. If no value it will attempt to get value from property.
        /// </summary>
        /// <param name="e"></param>
        public object this[IBimElement? e, bool apiValue = true, bool appendUnitSymbol = true, bool useAdditionalConverter = false]
        {
            get
            {
               

                // Get Value from element via param info
                object? result = null;

                // Param info doesn't always have element provider e.g. ProjectInformation in family param info/file param info
                // it's just empty at the moment. must be initialised along with Calculated and similar params.
                if (_paramInfo != null && e.HasElement())
                {
                    result = _paramInfo.ParameterProvider?.Provide(e?.E);
                }

                if (result == null && this.ParameterProvider != null && e.HasElement())
                {
                    result = this.ParameterProvider?.Provide(e?.E);
                }

                // If no result or result is empty, get a value from element property
                if (string.IsNullOrWhiteSpace(result?.ToString()))
                {
                    result = PropertyValueProvider?.Invoke(e);
                }

           

                // Additional conversion
                // If Api value is required (usually for schedules storing etc) then have additional converter
                // as priority. However if additional converter is not for api values then usual converter.
                if (result != null && apiValue == true && useAdditionalConverter == true && AdditionalInternalConverter != null)
                {
                    result = AdditionalInternalConverter.Convert(result, appendUnitSymbol);
                }

                else if (result != null && apiValue == false && ValueConverterFromApi != null)
                {
                    result = ValueConverterFromApi.Convert(result, appendUnitSymbol);
                }

                return result;
            }


            set
            {
                var v = value;
             
                if (apiValue == false && ValueConverterToApi != null)
                {
                    v = ValueConverterToApi.Convert(value, true);
                }



                if (_paramInfo != null)
                {
                    _paramInfo.ParameterProvider?.SetValue(e?.E, v);
                }
               else if (this.ParameterProvider != null)
                {
                    this.ParameterProvider.SetValue(e?.E, v);
                }

                // The property setter runs even after an element write. It receives the original
                // value through the additional converter, not the API-converted value.
                PropertyValueSetter?.Invoke(e, AdditionalInternalConverter.Convert(value, true));
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Adds paramInfo which is a "real" parameter for this paramInfo to "override".
        /// Also pi maintains a list of alternative uids. We can only have "provisional id" which can be thought of "calculated" and "calculated custom" parameters
        /// we have defined for Arabic sheets which are stored in the project and also in the client
        /// </summary>
        /// <param name="pi"></param>
        public void SetActualParamInfo(IParamInfo pi)
        {
            // Repeated calls add the uid again, so these lists can hold duplicates.
            AlternativeUids.Add(this._uid);

            pi.AlternativeUids.Add(this._uid);

            this._paramInfo = pi;


        }

        public IParamInfo? GetActualParamInfo()
        {
            return _paramInfo;
        }


        /// <summary>
        /// Checks in order: actual parameter, custom predicate, provider result, then property
        /// value. The first true wins.
        /// </summary>
        public bool IsValidForElement(IBimElement? bimElement)
        {
            bool isValid = _paramInfo?.IsValidForElement(bimElement) ?? false;

            if (isValid)
            {
                return isValid;
            }

            isValid = IsParamValidForElement?.Invoke(bimElement) ?? false;
            if (isValid)
            {
                return isValid;
            }


            isValid = _parameterProvider?.ParameterProvider?.Provide(bimElement.E) != null;

            if (isValid)
            {
                return isValid;
            }

            isValid = PropertyValueProvider?.Invoke(bimElement) != null;

            return isValid;
        }



        /// <summary>
        /// Type: Revit Element/family/type/calculated/user defined
        /// Corresponds to the group we're dispaying ius.width, hConstr
        /// </summary>
        /// <returns></returns>
        public ParamInfoType GetParamInfoType()


        {
            // Always CalculatedCustom for this class, whatever Source holds.
            return ParamInfoType.CalculatedCustom;
        }

        #endregion

        #region "Equality and comparison"
        public override bool Equals(object? obj)
        {
            return Equals(obj as IParamInfo);
        }

        /// <summary>
        /// Parameters are equal when any uid, including alternatives, matches. Failing that, they
        /// are equal when their sources correspond and a name or alternative name matches.
        /// </summary>
        public bool Equals(IParamInfo? other)
        {
            if (other == null)
            {
                return false;
            }

            // Works with calculated parameters.
            // Doesn't count on UID only as there are lots of empty calculated calls e.g. arebic transformer width
            bool eq = SameOrAlternativeUid(other);

            // Parameters can be the same by name and the same paramInfoSource (i.e. both calculated instance etc)

            if (eq == false && this.Source.CorrespondsToElementSource(other.Source) == true)
            {
                eq = (this.AlternativeNames?.Any(x => x == other.Name) ?? false);

                if (eq == false && other is ParamInfoCustom pic)
                {
                    eq = (this.AlternativeNames?.Any(x => pic.AlternativeNames?.Any(y => x == y)==true) ?? false);
                }
            }

            return eq;
        }

        public bool SameOrAlternativeUid(IParamInfo other)
        {
            // Any overlap of the two uid lists counts as equal, for example {A, B} against {C, B}.
            return GetAllUniqueIdentifiers().Any(uid => uid != null && other.GetAllUniqueIdentifiers().Any(otherUid => otherUid == uid));
        }

        public bool SameOrAlternativeUid(string otherUid)
        {
            return GetAllUniqueIdentifiers().Any(uid => otherUid == uid);
        }

        /// <summary>
        /// Returns all unique identifiers
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllUniqueIdentifiers()
        {
            // The list holds the primary uid first, then the alternatives as stored, duplicates
            // included.
            var ids = new List<string> { Uid };

            ids.AddRange(AlternativeUids);


            return ids;


        }

        #endregion
    }
    #endregion
}
