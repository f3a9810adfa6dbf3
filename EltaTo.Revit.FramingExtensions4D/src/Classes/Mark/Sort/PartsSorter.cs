/*
 * Sorts and marks Revit parts and framed host elements with the sort-mark configurations chosen in
 * a numbering setup. For parts, the parameterless Process collects parts filtered on the tool's
 * category. Each part first receives its host's Mark as its host-member sort mark. Every selected
 * configuration of the setup's parts group is then resolved in a sort-mark repository and run over
 * the list in order. When no configuration in the group is selected, a default configuration read
 * from the component library is used instead. ProcessFrameHosts resolves configurations the same
 * way for the parent hosts of cached frames, under the tool's category.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils.Extensions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Common;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;
using EltaTo.BimCore;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class PartsSorter
    {
        private readonly Document _doc;
        /// <summary>
        /// Null when the repository yields no default setup; the parameterless Process and
        /// ProcessFrameHosts then return Succeeded without touching the model.
        /// </summary>
        private readonly NumberingSetupConfiguration _numberingSetupConfiguration;
        private readonly string _progressCaption;

        public PartsSorter(Document doc)
            : this(doc, NumberingSetupRepository.GetRepository(doc).GetDefaultConfiggg())
        {
        }

        private PartsSorter(Document doc, NumberingSetupConfiguration numberingSetupConfiguration)
        {
            _doc = doc;
            _numberingSetupConfiguration = numberingSetupConfiguration;
            _progressCaption = FramingLocalizationUtils.GetString("globalCaptionPartsSortMark");
        }


        public Result Process()
        {
            if (_numberingSetupConfiguration == null)
            {
                return Result.Succeeded;
            }

            // The window is opened only if no caller has opened it, but the finally block hides it
            // whenever it is shown, so a window opened by a caller is closed as well.
            if (!Progress.IsShown)
            {
                Progress.Show(_progressCaption, true);
                Progress.ShowCancelButton();
            }

            try
            {
                var parts = GetAllProjectParts(_doc);
                if (Process(parts) == Result.Cancelled)
                {
                    return Result.Cancelled;
                }
            }
            catch
            {
                // Any exception from collecting or sorting is swallowed and reported as Failed.
                return Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Expects a non-null setup configuration, since the null check exists only in the
        /// parameterless overload, and a list whose items are Part elements. Host marks are copied
        /// to every part before any sorting runs, so a configuration sorting on that value sees
        /// each host's current Mark.
        /// </summary>
        public Result Process(List<Element> parts)
        {
            parts.ForEach(x => { CopyHostSortMarkParameterFromHostToPart(x as Part); });
            return ApplySortMarkConfigurations(_numberingSetupConfiguration.SortParts
                , BuiltInCategory.OST_Parts, parts);
        }

        /// <summary>
        /// Numbers the framed hosts by the frame host sorts of the numbering setup, as elements of
        /// the tool's category.
        /// </summary>
        public Result ProcessFrameHosts()
        {
            if (_numberingSetupConfiguration == null)
            {
                return Result.Succeeded;
            }

            // Each cached frame contributes its frame host's parent host, giving one list entry
            // per cached item; no progress window is opened on this path.
            var hosts = new NumberingSetupFramesCache(_doc).AllFramesByHost.Select(x => (Element)x.FrameHost.ParentHost).ToList();
            return ApplySortMarkConfigurations(_numberingSetupConfiguration.SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool(), hosts);
        }

        public static void CopyHostSortMarkParameterFromHostToPart(Part p)
        {
            // Parts without a host are left unchanged.
            var host = p.GetPartsHost();
            if (host != null)
            {
                //Set FM HostMemberSortMark
                var hostMemberSortMark = FramingParameterUtils.GetParameterValueAsString(host, BuiltInParameter.ALL_MODEL_MARK);
                FramingSortMarkUtils.SetFMHostMemberSortMark(hostMemberSortMark, p);
            }
        }

        private List<Element> GetAllProjectParts(Document doc)
        {
            // get parts created by tool
            var provider = new ParameterValueProvider(ElementIdWrapper.Create(-1001140L));
            var evaluator = new FilterNumericEquals();
            var filterRule = new FilterElementIdRule(provider, (FilterNumericRuleEvaluator)evaluator, ElementIdWrapper.Create((long)GLOBAL_STATE.GetBuiltinCategoryOfTool()));
            var myFilter = new ElementParameterFilter(filterRule);

            return (from Part e in new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Parts).WhereElementIsNotElementType().WherePasses(myFilter) select e).Cast<Element>().ToList();
        }

        /// <summary>
        /// Returns Succeeded on every path, including an empty host list or selected items that
        /// resolve to no configuration.
        /// </summary>
        private Result ApplySortMarkConfigurations(SortElementsBySortMarkConfiguration groupOfSortMarkConfigurations, BuiltInCategory bic, List<Element> hosts)
        {
            if (groupOfSortMarkConfigurations.Items.Any((x => x.IsSelected)) && hosts.Any())
            {
                // Built once from the setup's linked sort-mark path, scoped to the given category,
                // and reused for every selected item.
                SMConfigRepository smLinkMemberConfigRepository = new SMConfigRepository(_numberingSetupConfiguration.LinkToSortMark.GetPath(), Category.GetCategory(_doc, bic));

                foreach (var activeConfiguration in groupOfSortMarkConfigurations.Items.Where(x => x.IsSelected))
                {
                    // GUID is tried first and name only when no GUID matches, so an item whose
                    // GUID is absent from the repository but whose name matches still resolves;
                    // unresolved items pass null and are skipped.
                    var smConfig = smLinkMemberConfigRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationGUID == activeConfiguration.Item.Id) ??
                                   smLinkMemberConfigRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == activeConfiguration.Item.Name);

                    // Each resolved configuration runs over the full list in selection order, so a
                    // later one can overwrite marks set by an earlier one.
                    SortMark(hosts, smConfig?.Item);
                }
            }

            // The library fallback applies only when nothing is selected; if items are selected
            // but none resolve, nothing is sorted.
            if (hosts.Any() && groupOfSortMarkConfigurations.Items.All((x => !x.IsSelected)))
            {
                SortByConfigurationInLibrary(hosts);
            }

            return Result.Succeeded;
        }

        private void SortMark(List<Element> hosts, SMConfig smConfig)
        {
            if (smConfig != null)
            {
                ProgressUtilities.SetStatus(_progressCaption + ". " + string.Format("\"{0}\"", smConfig.ConfigurationName));

                // A fresh copy of the list is passed, and the numbering's out result is discarded.
                SMNumbering.SortMarkElements(new DocumentContainer(new UIApplication(_doc.Application)), hosts.ToList(), smConfig, out _);
            }
        }

        private void SortByConfigurationInLibrary(List<Element> hosts)
        {
            var defaultConfigFromLibrary = GetDefaultConfigFromLibrary();
            if (defaultConfigFromLibrary != null)
            {
                SortMark(hosts, defaultConfigFromLibrary);
            }
        }

        private static SMConfig GetDefaultConfigFromLibrary()
        {
            SMConfig smDefaultForParts = null;
            try
            {
                // Any failure to locate or deserialize the library file leaves the result null,
                // which the caller treats as no default to apply.
                smDefaultForParts = new SMConfigRepository().DeserializeSingleSmConfigurationFromPath(
                    Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial()
                        , "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml"));
            }
            catch
            {
            }
            return smDefaultForParts;
        }
    }
}
