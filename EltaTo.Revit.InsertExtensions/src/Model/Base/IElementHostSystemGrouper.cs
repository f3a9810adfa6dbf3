/*
 * Declares the grouping of element hosts into a list of host systems, with a maximal distance
 * passed in as a parameter.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Model.Base;

    public interface IElementHostSystemGrouper
    {
        List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance);
    }
