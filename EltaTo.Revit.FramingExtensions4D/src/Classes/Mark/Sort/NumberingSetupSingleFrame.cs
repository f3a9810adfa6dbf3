/*
 * Narrows the numbering cache to one frame by overriding the Init methods to fill the cached lists
 * from a single WallFramingManager and its frame host, instead of scanning the whole document.
 * Parts are still collected by the inherited InitFrameHostsAndParts, which now sees only this one
 * host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class NumberingSetupSingleFrame : NumberingSetupFramesCache
    {
        private readonly WallFramingManager _frameManager;

        public NumberingSetupSingleFrame(WallFramingManager frameManager):base(frameManager.FrameHost.Document)
        {
            this._frameManager = frameManager;
        }

        /// <summary>
        /// The unframed-host list holds the direct host only when it matches the tool's category,
        /// and stays empty otherwise.
        /// </summary>
        protected override void InitAllFrames()
        {
            _allFramesInProject = new List<DataClasses.TotalFrame>(){_frameManager.Frame};
                
            _allFramesByHost = new List<WallAndFrames>(){WallAndFrames.Get(_frameManager)};
            
            _allFrameHostsInProjectEvenNotFramed = new List<Element>();
            if (_frameManager.FrameHost.DirectFrameHost.IsElementOfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()))
                _allFrameHostsInProjectEvenNotFramed.Add(_frameManager.FrameHost.DirectFrameHost);
        }

        protected override void InitAllElementsAndHostWithElementsPairs()
        {
            // The same beam list feeds both the flat element list and the single host pair.
            var beams = _frameManager.Frame.GetAllFrameBeams(_doc);
            _allFrameElementsInProject = beams.Cast<Element>().ToList();
            _allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>()
            {
                new Tuple<FramingHost, List<FamilyInstance>>(_frameManager.FrameHost, beams)
            };
        }
    }
}
