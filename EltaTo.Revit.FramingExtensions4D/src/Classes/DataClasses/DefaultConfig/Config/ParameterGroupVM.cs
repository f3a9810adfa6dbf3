/*
 * Builds a list of read-only length entries from the Construction-group type parameters of a Revit
 * element, one entry per parameter stored as a double, sorted by caption. UpdateFromRuleParameters
 * writes each entry's value back to the element, finding the parameter by the entry's caption. Any
 * error while building or writing is swallowed, so the list can be partial or empty.
 */
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class ParameterGroupVM
    {
        private Element _element;

        public ParameterGroupVM(Element el)
        {
            try
            {
                _element = el;
                if (el != null)
                {
                    // Only Construction-group type parameters are read, and parameters that do not
                    // store a double, such as text or integer parameters, are skipped.
                    foreach (var x in InstaceTextParametersGetter.GetAllTypeParameters(el.Document, el, GroupTypeId.Construction))
                    {
                        if (x.StorageType == StorageType.Double)
                        {
                            var lengthRule = RuleParameterExtended.CreateLength(el.Document, x.Name, x.Name, x.P.AsDouble(), "", true, x.IsReadOnly, "");
                            // Forced read-only after creation, whatever the parameter's own
                            // IsReadOnly says.
                            lengthRule.ReadOnly = true;
                            RuleParameters.Add(lengthRule);
                        }
                    }
                    // Replaces the list with a new sorted one, so any reference taken earlier to
                    // the old list is not sorted.
                    RuleParameters = RuleParameters.OrderBy(x => x.Caption).ToList();
                }
            }
            catch
            {
            }
        }

        private List<RuleParameterExtended> _ruleParameters = new List<RuleParameterExtended>();

        public List<RuleParameterExtended> RuleParameters
        {
            get
            {
                return _ruleParameters;
            }
            set
            {
                _ruleParameters = value;
            }
        }

        /// <summary>
        /// Writes each entry back by caption, so a renamed caption no longer finds its parameter.
        /// An exception stops the loop, and the remaining entries are not written.
        /// </summary>
        internal void UpdateFromRuleParameters()
        {
            try
            {
                foreach (var item in RuleParameters)
                {
                    FramingParameterUtils.SetParameterValue(_element, item.Caption, item.GetLenghtValueDoubleFromDoubleOfFractional(_element.Document, 0));
                }
            }
            catch
            {
            }
        }
    }
}
