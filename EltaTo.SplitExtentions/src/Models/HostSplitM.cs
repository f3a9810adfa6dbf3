using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.HostModel;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;

namespace EltaTo.SplitExtentions.Models
{
    /// <summary>
    /// A roof taken for splitting or for placing members on it: the roof read as faces with the
    /// face the user picked.
    /// </summary>
    public class HostSplitM
    {
        private HostSplitM(HostM hostModel)
        {
            HostModel = hostModel;
        }

        public HostM HostModel { get; }

        /// <summary>
        /// Null without a roof or a face, or when the picked face has an opening (an inner edge
        /// loop) and canHaveHole is false. A host of this document that can be split is recorded
        /// through hostInfoPersistance, once a host. The layer and the layout curve schema concern
        /// the panels drawn on the host later; the model does not keep them.
        /// </summary>
        public static HostSplitM Create(DocumentContainer docH, RoofBase roof, FaceInfo faceInfo,
            HostInfoPersistanceSchema hostInfoPersistance, LayoutCurvePersistanceSchema curvePersistanceSchema,
            Transform transformForLinkedCase, LayerType layerType, bool hostCanBeSplit = true, bool canHaveHole = true)
        {
            if (roof == null || faceInfo?.F == null)
            {
                return null;
            }

            if (!canHaveHole && faceInfo.F.EdgeLoops.Size > 1)
            {
                return null;
            }

            if (hostCanBeSplit && hostInfoPersistance != null && transformForLinkedCase == null &&
                !hostInfoPersistance.GetAll(docH.Doc).Exists(x => x.HostGuid == roof.UniqueId))
            {
                hostInfoPersistance.Save(docH.Doc, new HostInfo { HostGuid = roof.UniqueId });
            }

            return new HostSplitM(new HostM(roof, faceInfo, transformForLinkedCase));
        }

        /// <summary>
        /// The roof taken as a whole, with no face picked on it; null without a roof.
        /// </summary>
        public static HostSplitM Create(RoofBase roof, Transform transformForLinkedCase)
        {
            return roof == null ? null : new HostSplitM(new HostM(roof, null, transformForLinkedCase));
        }
    }
}
