using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;

namespace EltaTo.SplitExtentions.Utilities
{
    /// <summary>
    /// Roofs taken to be split into panels.
    /// </summary>
    public static class RoofToPanelsSplit
    {
        /// <summary>
        /// The roof with the face picked on it as a host to split, placed as its link is when the
        /// face was picked in a linked model; null without a roof or a face.
        /// </summary>
        public static HostSplitM CreateRoofHostSplitModel(DocumentContainer docH, RoofBase roof, FaceInfo faceInfo,
            HostInfoPersistanceSchema hostInfoPersistance, LayoutCurvePersistanceSchema curvePersistanceSchema)
        {
            return HostSplitM.Create(docH, roof, faceInfo, hostInfoPersistance, curvePersistanceSchema, faceInfo?.TLinked, LayerType.Revit);
        }
    }
}
