/*
 * Contract that prepares a data table and takes the parameter dictionary by reference, so
 * implementations may replace it.
 */
using EltaTo.ElementExtentions;
using System.Collections.Generic;
using System.Data;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IBidBrowserDataProceeder
    {
        void PrepareBidBrowserData(DataTable dt, ref Dictionary<string, ParameterInfo> allParameters);
    }
}
