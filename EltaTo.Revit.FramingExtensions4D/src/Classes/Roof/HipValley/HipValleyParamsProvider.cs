/*
 * Builds the extra parameter values that are written onto beams for a roof. Right now this is at
 * most one entry, which pairs the shared parameter "FM HostMemberSortMark" with the Mark of the
 * roof's host element. A null analyzer, a blank mark or any exception gives an empty list, never
 * null.
 */
using EltaTo.BimCore.Models.Parameters;
using EltaTo.BimCore.Models;
using EltaTo.BimCore.Services.Parameters.ParameterValues.String;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Repository;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyParamsProvider : IValueProvider<RoofAnalyzer, List<ValueAndParamInfo>>
    {
        public List<ValueAndParamInfo> Provide(RoofAnalyzer roofAnalyzer)
        {
            var listResult = new List<ValueAndParamInfo>();
            try
            {
                if (roofAnalyzer != null)
                {
                    var roofMark = GetRoofMark(roofAnalyzer);
                    if (roofMark != null) { listResult.Add(roofMark); }
                }
            }
            catch{}
            return listResult;
        }


        /// <summary>
        /// Reads the host's built-in Mark through null-conditional access. Returns null for a
        /// missing, empty or whitespace mark, or on error, so that Provide adds nothing in those
        /// cases.
        /// </summary>
        private ValueAndParamInfo GetRoofMark(RoofAnalyzer roofAnalyzer)
        {
            try
            {
                // The parameter is looked up by name, and the true flag is passed through to the
                // name-based provider.
                ParamInfo paramInfo = new ParamInfo(
                        new StringByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("FM HostMemberSortMark", true)));
                var roofMarkValue =
                    ParameterUtilsAc.GetParameterValueString(roofAnalyzer?.HostModel?.HostElement,
                                                    BuiltInParameter.ALL_MODEL_MARK);
                if (!string.IsNullOrWhiteSpace(roofMarkValue))
                {
                    return new ValueAndParamInfo() { P = paramInfo, Value = roofMarkValue };
                }
            }
            catch { }
            return null;
        }
    }
}
