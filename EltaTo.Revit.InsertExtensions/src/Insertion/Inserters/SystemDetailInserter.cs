/*
 * Inserts details on a system made of several hosts. It works like DetailInserter, except that
 * each insertion point is matched to its member host by the system.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using EltaTo.Geometry;
using EltaTo.Utilities;
using EltaTo.ElementUtils;
using EltaTo.Revit.InsertExtensions.Insertion.Validators;
using EltaTo.Revit.InsertExtensions.Common;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    public class SystemDetailInserter : DetailInserter
    {
        ElementHostSystem _elementHostSystem = null;
        /// <summary>
        /// The system is the host that line details are laid on, so they find the faces of all
        /// its hosts.
        /// </summary>
        public SystemDetailInserter(ElementHostSystem elementHostSystem, IDetailsLayouter detailsLayouter) :
           base(elementHostSystem, detailsLayouter)
        {
            _elementHostSystem = elementHostSystem;
        }

        /// <summary>
        /// Returns whichever member host ElementHostSystem.GetElementHost gives for the point,
        /// instead of one fixed element.
        /// </summary>
        protected override ElementHost GetElementHost(XYZ insertionPoint)
        {
            return _elementHostSystem.GetElementHost(insertionPoint);
        }
    }
}
