/*
 * Collects the frames, frame hosts, frame elements, parts and details of a Revit document for
 * numbering setup, and caches each result on first read. Each property runs its Init method when
 * the backing field is null, then returns the stored value on later reads. The collections build
 * on one another: the element lists are built from AllFramesInProject, and the parts are built
 * from the hosts in AllFramesElementsByHost, so the first read of AllFramesPartsByHost can trigger
 * all three collection steps in that order. The Init methods are virtual, so a subclass can fill
 * the same fields from a narrower source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class NumberingSetupFramesCache
    {
        protected List<Element> _allFrameElementsInProject;
        /// <summary>
        /// Returns a fresh copy on each read, so callers can change the list without altering the
        /// cache; the other properties hand out the cached lists themselves.
        /// </summary>
        public List<Element> AllFrameElementsInProject
        {
            get
            {
                if(_allFrameElementsInProject == null)
                    InitAllElementsAndHostWithElementsPairs();

                return _allFrameElementsInProject.ToList();
            }
        }
        /// <summary>
        /// Filled by InitFrameHostsAndParts from the hosts of AllFramesElementsByHost.
        /// </summary>
        protected List<Tuple<FramingHost, List<Part>>> _allFramesPartsByHost;
        public List<Tuple<FramingHost, List<Part>>> AllFramesPartsByHost
        {
            get
            {
                if (_allFramesPartsByHost == null)
                    _allFramesPartsByHost = InitFrameHostsAndParts();

                return _allFramesPartsByHost;
            }
        }
        protected List<Tuple<FramingHost, List<FamilyInstance>>> _allFramesElementsByHost;
        public List<Tuple<FramingHost, List<FamilyInstance>>> AllFramesElementsByHost
        {
            get
            {
                if (_allFramesElementsByHost == null)
                    InitAllElementsAndHostWithElementsPairs();

                return _allFramesElementsByHost;
            }
        }
        
        protected List<WallAndFrames> _allFramesByHost;
        protected List<Element> _allFrameHostsInProjectEvenNotFramed;
        protected readonly Document _doc;
        protected List<TotalFrame> _allFramesInProject;

        /// <summary>
        /// AllFramesInProject, AllFramesByHost and AllFrameHostsInProjectEvenNotFramed share
        /// InitAllFrames, so reading any one of them fills all three.
        /// </summary>
        public List<TotalFrame> AllFramesInProject
        {
            get
            {
                if (_allFramesInProject == null)
                    InitAllFrames();
                return _allFramesInProject;
            }
        }

        public List<WallAndFrames> AllFramesByHost
        {
            get
            {
                if (_allFramesByHost == null)
                    InitAllFrames();
                return _allFramesByHost;
            }
        }
        
        public List<Element> AllFrameHostsInProjectEvenNotFramed
        {
            get
            {
                if (_allFrameHostsInProjectEvenNotFramed == null)
                    InitAllFrames();
                return _allFrameHostsInProjectEvenNotFramed;
            }
        }

        private List<Element> _allProjectDetails;
        /// <summary>
        /// The setter lets callers supply the details or clear them; assigning null makes the next
        /// read collect them from the document again.
        /// </summary>
        public List<Element> AllProjectDetails
        {
            get
            {
                if (_allProjectDetails == null)
                {
                    _allProjectDetails = new ProjectDetailsCollector().GetAllProjectDetails(_doc).ToList();
                }

                return _allProjectDetails;
            }

            set
            {
                _allProjectDetails = value;
            }
        }
        public NumberingSetupFramesCache(Document doc)
        {
            this._doc = doc;
        }

        protected virtual void InitAllFrames()
        {
            ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
            // The grouped result comes back as the return value, and the flat frame list and the
            // host list, including hosts that have no framing, come back through the out
            // parameters.
            _allFramesByHost = AllProjectFrames.GetAllProjectFramesGroupedByHost(_doc,out _allFramesInProject, out _allFrameHostsInProjectEvenNotFramed);
            var toolBic = GLOBAL_STATE.GetBuiltinCategoryOfTool();
            // Keeps only hosts of the category that GLOBAL_STATE reports for the current tool.
            _allFrameHostsInProjectEvenNotFramed = _allFrameHostsInProjectEvenNotFramed.Where(x => x.IsElementOfCategory(toolBic)).ToList();
        }
        
        protected virtual void InitAllElementsAndHostWithElementsPairs()
        {
            ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames"));
            
            // Reading AllFramesInProject here may first run InitAllFrames; this one call fills
            // both the flat element list and the host-grouped pairs.
            _allFrameElementsInProject = AllProjectFrames.GetAllElemets(AllFramesInProject, _doc,
                out _allFramesElementsByHost).Cast<Element>().ToList();
        }

        protected virtual List<Tuple<FramingHost, List<Part>>> InitFrameHostsAndParts()
        {
            ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameAssemblyParts"));
            
            // Only the hosts are passed on, and the parts are looked up again for each host.
            return
                    AllProjectFrames.GetFramePartsByHost(AllFramesElementsByHost.Select(x => x.Item1).ToList(), _doc);
        }
    }
}
