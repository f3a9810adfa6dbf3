using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using EltaTo.Geometry;
using EltaTo.Utilities;
using EltaTo.ElementUtils;
using EltaTo.Revit.InsertExtensions.Insertion.Detailing;
using EltaTo.Revit.ElementExtentions;
using EltaTo.Revit.InsertExtensions.Entities.CategoryHosts;
using EltaTo.Revit.InsertExtensions.Forms;
using EltaTo.Revit.InsertExtensions.Insertion.Validators;
using EltaTo.Revit.InsertExtensions.Common;
using EltaTo.Revit.InsertExtensions.Common.Model.VisualDebugging;
using EltaTo.Revit.InsertExtensions.Insertion.VisualDebugging;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Models.Container;
using EltaTo.Revit.InsertExtensions.ElementHosts.Interfaces;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using EltaTo.Revit.InsertExtensions.Model.Base.VisualDebugging.IModelLines;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    /// <summary>
    /// Inserter for a system made of several element hosts; each insertion point is given the host
    /// that the system finds for it.
    /// </summary>
    public class SystemDetailInserter : DetailInserterBase
    {
        ElementHostSystem _elementHostSystem = null;
        /// <summary>
        /// Takes the project document from the first host, so the system must hold at least one
        /// host or First() throws.
        /// </summary>
        public SystemDetailInserter(ElementHostSystem elementHostSystem, IDetailsLayouter detailsLayouter) :
           base(elementHostSystem, elementHostSystem.ElementHosts.First().CurrentProjectDocument, detailsLayouter)
        {
            _elementHostSystem = elementHostSystem;
        }

        protected override ElementHost GetElementHost(XYZ insertionPoint)
        {
            return _elementHostSystem.GetElementHost(insertionPoint);
        }
    }
}
