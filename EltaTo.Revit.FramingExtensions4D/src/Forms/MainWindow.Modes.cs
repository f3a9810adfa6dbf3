using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow
    {
        /// <summary>
        /// The modes the window is opened in for one element of a frame (the mode argument of Init).
        /// </summary>
        public static class ModifyFramingElementType
        {
            public const int TJoin = 1;
            public const int FrameJoin = 2;
        }

        /// <summary>
        /// Replaces the document and the beam types and keeps the current detail cache.
        /// </summary>
        public void InitDocumentAndBeams(Document doc, BeamTypesCahce beamCache)
        {
            InitDocumentAndBeams(doc, beamCache, _globalDetails);
        }
    }
}
