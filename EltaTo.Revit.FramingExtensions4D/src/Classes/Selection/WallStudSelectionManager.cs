using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// The members selected (or picked) grouped by host and frame, for the commands that work on
    /// several members at once; the single picks are those of <see cref="StudSelectionManager"/>.
    /// </summary>
    public class WallStudSelectionManager : StudSelectionManager
    {
        private WallStudSelectionManager()
        {
        }

        /// <summary>
        /// A host with the selected members of each of its frames.
        /// </summary>
        public class FrameHostAndStudsWithFrame
        {
            public FramingHost FrameHost { get; set; }

            public List<Tuple<List<FamilyInstance>, TotalFrame>> StudsInFrames { get; set; } = new List<Tuple<List<FamilyInstance>, TotalFrame>>();
        }

        /// <summary>
        /// The members selected (or picked) that the filter allows, grouped by host and frame. A
        /// member belongs to the first frame of its host that the predicate accepts, or without a
        /// predicate to the frame that holds it; members of no frame are left out.
        /// </summary>
        /// <param name="appendSelectionFilter">Allows framing members only, besides the filter.</param>
        /// <param name="keepSelection">Leaves the selection as it is for the steps that follow.</param>
        public static List<FrameHostAndStudsWithFrame> GetSelectedStudsWithFramePairs(UIDocument uiDoc, ISelectionFilter filter, string prompt,
            Func<TotalFrame, Element, bool> belongsToFrame = null, bool appendSelectionFilter = true, bool keepSelection = false)
        {
            ISelectionFilter studFilter = new StudSelectionFilter();
            ISelectionFilter allowed = appendSelectionFilter
                ? new PredicateSelectionFilter(x => studFilter.AllowElement(x) && (filter == null || filter.AllowElement(x)))
                : filter ?? studFilter;
            List<Element> elements = GetSelectedOrPicked(uiDoc, allowed, prompt, true, false);
            var result = new List<FrameHostAndStudsWithFrame>();
            foreach (FamilyInstance member in elements.OfType<FamilyInstance>())
            {
                FramingHost host = ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(member);
                TotalFrame frame = belongsToFrame == null
                    ? ExtractFrameRelatedDataFromElement.GetFrameFromStud(member)
                    : host?.GetTotalFramesFromElement().FirstOrDefault(x => belongsToFrame(x, member));
                if (host == null || frame == null)
                {
                    continue;
                }

                FrameHostAndStudsWithFrame hostData = result.FirstOrDefault(x => x.FrameHost.UniqueId == host.UniqueId);
                if (hostData == null)
                {
                    hostData = new FrameHostAndStudsWithFrame { FrameHost = host };
                    result.Add(hostData);
                }

                var studs = hostData.StudsInFrames.FirstOrDefault(x => x.Item2.CommonWallFrameInfo.WallUID == frame.CommonWallFrameInfo.WallUID
                                                                   && x.Item2.LayerInfo?.MainLayer?.LayerIndex == frame.LayerInfo?.MainLayer?.LayerIndex);
                if (studs == null)
                {
                    hostData.StudsInFrames.Add(Tuple.Create(new List<FamilyInstance> { member }, frame));
                }
                else
                {
                    studs.Item1.Add(member);
                }
            }

            if (!keepSelection)
            {
                SelectionUtils.ClearSelection(uiDoc);
            }

            return result;
        }
    }
}
