using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameters that dimensioning rules may filter elements of a category by.
    /// </summary>
    public interface ISmartDimensionsAvailableParameterFilters
    {
        IEnumerable<IFilterBy<Element, Parameter, object>> GetForCatagory(long category);
    }
}
