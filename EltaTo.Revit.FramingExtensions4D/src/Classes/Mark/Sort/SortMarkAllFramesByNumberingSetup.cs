/*
 * Sorts and marks every frame in a document according to the document's default numbering setup.
 * The constructor reads that configuration once from the document's repository. SortMark then
 * passes it, together with the library path and a cache of the document's frames, to a
 * configuration-driven sorter and returns the sorter's result.
 */
#region Namespaces

using System.Diagnostics.CodeAnalysis;
using EltaTo.Common;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class SortMarkAllFramesByNumberingSetup
    {
        private readonly NumberingSetupConfiguration _config;
        private readonly Document _doc;
        private readonly string _libraryPath;


        public SortMarkAllFramesByNumberingSetup(Document doc, string libraryPath)
        {
            _libraryPath = libraryPath;
            _doc = doc;

            NumberingSetupRepository repo = NumberingSetupRepository.GetRepository(doc);
            _config = repo.GetDefaultConfiggg();
        }

        /// <summary>
        /// Each call builds a new sorter and frames cache, so frames are gathered afresh on every
        /// call, while the configuration stays the one read at construction.
        /// </summary>
        public Result SortMark(string progressCaption)
        { 
            SortFrameElementsBySortMarkConfig sorter = new SortFrameElementsBySortMarkConfig(_config, _doc, _libraryPath,
                progressCaption,new NumberingSetupFramesCache(_doc) );

            return sorter.ProccessAllFrames();
        }
    }

}
