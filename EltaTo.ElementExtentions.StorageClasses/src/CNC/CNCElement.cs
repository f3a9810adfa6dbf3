using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions.StorageClasses.CNC;

/// <summary>
/// A member exported to the machine: the model element, its sort mark and the commands laid out
/// along it.
/// </summary>
public class CNCElement
{
    /// <summary>
    /// Takes the sort mark from the element's "FM SortMark" parameter.
    /// </summary>
    public CNCElement(Element instanceElement)
    {
        InstanceElement = instanceElement;
        FM_SortMark = CNCElementCollection.Get_FMSortMark(instanceElement);
    }

    public Element InstanceElement { get; }

    public string FM_SortMark { get; set; }

    /// <summary>
    /// Each command as its distance along the member and its command code.
    /// </summary>
    public List<Tuple<double, string>> RawCommandsAndDistances { get; set; } = new List<Tuple<double, string>>();
}
