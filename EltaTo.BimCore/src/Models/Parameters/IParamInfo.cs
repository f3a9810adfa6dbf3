using Autodesk.Revit.DB;

using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Enumerations;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;


namespace EltaTo.BimCore.Models.Parameters
{
    #region "IParamInfo"
    /// <summary>
    /// Represents standard Api Parameter information provided by the Revit API
    /// Mostly used with Revit general services e.g. Rooms, Spaces, views, sheets etc.
    /// </summary>
    public interface IParamInfo: IParamInfoFilter
    {
        // Value processors properties

        Parameter? P { get; set; }

        /// <summary>
        /// A readable label for where the parameter comes from.
        /// </summary>
        string SourceName { get;  }

        #region NEW Name Source Parameter Management
        /// <summary>
        /// Represents a list of alternative uids. Often provisional solution, as it was better to have uids in the first place,
        /// but it is not possible to reassign them.
        /// </summary>
        List<string> AlternativeUids { get; set; }

        // Actual underlying element params

      
        StorageType ParamStorageType { get; set; }

        /// <summary>
        /// Selects the value processing used. Keep it consistent with ParamStorageType.
        /// </summary>
        ParameterValueType ValueType { get; set; }

        DisplayGroupType DisplayGroup { get; set; }



        ParameterSource Source { get; set; }

        #endregion

        #region "Adding UT in order to display imperial and Metric correctly"
        ForgeTypeId Type { get; set; }

        /// <summary>
        /// Unit type id. https://thebuildingcoder.typepad.com/blog/2016/06/typeids-for-parameter-specs-and-units.html
        /// </summary>
        ForgeTypeId UT { get; set; }
        ForgeTypeId DUT { get; set; }

        ForgeTypeId BiPG { get; }

        /// <summary>
        /// The extra value provider for the parameter. Gets data from element only.
        /// Used only if other parameters cannot provide value to the underlying element
        /// </summary>
        IValueGeterAndSetter<Element?, Parameter?, object?>? UnderlingElementParameterProvider { get; set; }

        string Group { get; }

  
        string BiPgId { get; }

        bool IsShared { get; }
        bool IsReadOnly { get; set; }
        #endregion

        #region "IParamInfo methods: return values, set value, check value"

        /// <summary>
        /// The value provider for the element
        /// </summary>
        /// <param name="e"></param>
        object? this[Element? e, bool apiValue = true, bool appendUnitSymbol = true, bool useAdditionalConverter = false] { get; set; }

        /// <summary>
        /// The value provider for the bim element
        /// </summary>
        /// <param name="e"></param>
        object? this[IBimElement? e, bool apiValue = true, bool appendUnitSymbol = true, bool useAdditionalConverter = false] { get; set; }

        /// <summary>
        /// Whether this parameter can supply a value for the given element.
        /// </summary>
        bool IsValidForElement(IBimElement? bimElement);
        #endregion

        #region "Miscelaneous"
        /// <summary>
        /// Type: Revit Element/family/type/calculated/user defined
        /// Corresponds to the group we're dispaying ius.width, hConstr
        /// </summary>
        /// <returns></returns>
        ParamInfoType GetParamInfoType();



        ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; } 


        /// <summary>
        /// Returns the primary uid plus every alternative, used for matching.
        /// </summary>
        List<string> GetAllUniqueIdentifiers();

        bool SameOrAlternativeUid(IParamInfo other);

        bool SameOrAlternativeUid(string otherUid);
        #endregion
    }
    #endregion
}
