using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// The nogging managers of a frame, one for each nogging tab of its configuration.
    /// </summary>
    public static class NoggingsManagerUtils
    {
        /// <summary>
        /// Gives the frame a manager for each nogging tab (horizontal and vertical) of the
        /// configuration, in the order of the tabs: a manager the frame has keeps its noggings
        /// and takes the tab's settings; a missing one is added; the managers beyond the tabs are
        /// dropped with their members. With recreate every manager starts anew.
        /// </summary>
        public static void InitAllNoggingsManagers(FramingHost frameHost, TotalFrame frame, DefaultFrameInfo defaultFrameInfo, Document doc, bool recreate)
        {
            frame.NoggingManagers ??= new FrameNoggingsManagers();
            frame.VerticalNoggingManagers ??= new FrameNoggingsManagers();
            if (recreate)
            {
                RemoveManagers(doc, frame.NoggingManagers.Managers, 0);
                RemoveManagers(doc, frame.VerticalNoggingManagers.Managers, 0);
            }

            Sync(doc, frame.NoggingManagers, defaultFrameInfo?.NoggingsConfiguration?.Noggings);
            Sync(doc, frame.VerticalNoggingManagers, defaultFrameInfo?.VerticalNoggingsConfiguration?.Noggings);
        }

        /// <summary>
        /// Brings the frame's nogging managers to the nogging tabs of its configuration.
        /// </summary>
        public static void SyncCount(Document doc, TotalFrame frame)
        {
            InitAllNoggingsManagers(null, frame, frame.GetDefaultFrameInfo(), doc, false);
        }

        /// <summary>
        /// The manager one of whose noggings the member is; null when none is.
        /// </summary>
        public static NoggingsManager GetNoggingManagerByBeam(TotalFrame frame, Element beam)
        {
            return beam == null
                ? null
                : frame.GetNoggingManagers(true, true, true, true).FirstOrDefault(x => x.GetAllSegments()
                    .Any(s => s?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(beam.UniqueId) == true));
        }

        private static void Sync(Document doc, FrameNoggingsManagers managers, List<NoggingSettings> tabs)
        {
            tabs ??= new List<NoggingSettings>();
            managers.Managers ??= new List<NoggingsManager>();
            for (int i = 0; i < tabs.Count; i++)
            {
                if (i < managers.Managers.Count)
                {
                    managers.Managers[i].Settings = tabs[i];
                }
                else
                {
                    managers.Managers.Add(new NoggingsManager(tabs[i]));
                }
            }

            RemoveManagers(doc, managers.Managers, tabs.Count);
        }

        private static void RemoveManagers(Document doc, List<NoggingsManager> managers, int keep)
        {
            while (managers.Count > keep)
            {
                NoggingsManager last = managers[managers.Count - 1];
                managers.RemoveAt(managers.Count - 1);
                if (doc != null)
                {
                    last.GetAllSegments().ForEach(x => x?.RemoveAllBeams(doc));
                }
            }
        }
    }
}
