using Autodesk.Revit.DB;

using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.BimCore.Services.Parameters.ValueChecking;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.ValueProviders.Implementations;

namespace EltaTo.BimCore.Models.Parameters
{
    #region "ParamInfoGuids"
    /// <summary>
    /// List of guids for custom parameters (often family instance calculated valued)
    /// </summary>
    public static class ParamInfoGuids
    {
        /// <summary>
        /// Identifier strings used as the Uid of calculated parameters. They are matched by plain
        /// string equality against Uid and AlternativeUids.
        /// </summary>
        public static string Id_Param = "ID_PARAM-Instance--1--1002100";
        public static string Mark_by_Door_Number_Param = "DOOR_NUMBER-Instance--1--1001203";
        public static string Mark_All_Model_Mark_Param = "ALL_MODEL_MARK-Instance--1--1001203";

        // EmptyDoubleParam can be used if you want to incorporate parameters
        // into SimpleSchedule which don't exist. Its value is always 0.
        public static string EmptyDoubleParam = "63637531-91B2-41AC-AA26-4F894F08E724";

        /// <summary>
        /// Each get builds a new instance, so callers never share or mutate one another's copy.
        /// </summary>
        public static IParamInfo EmptyDoubleParamInfo
        {
            get
            {
                // It reads 0.0 for every element and ignores writes. The empty converters and
                // provider leave that value unchanged.
                var v = new ParamInfoCustom()
                {
                    Name = "Empty",
                    Uid = EmptyDoubleParam,
                    Source = ParameterSource.CalculatedInstance,
                    ValueType = ParameterValueType.Double,
                    ParamStorageType = StorageType.Double,
                    PropertyValueProvider = e => 0.0, // Required to display in SimpleTable
                    PropertyValueSetter = (e, val) => { },
                    ValueConverterFromApi = new EmptyValueConverter(),
                    ValueConverterToApi = new EmptyValueConverter(),
                    ParameterProvider = new EmptyValueProvider<Element, Parameter, object>()
                };
                return v;

            }
        }

    }
    #endregion
}
