using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public partial class FrameHostTypesMegaConfig
    {
        /// <summary>
        /// Fills the configuration lists and the project's materials, then adds for each host type
        /// of the given classes its stored layer links (a new entry when it has none), brought up
        /// to date with the type's layers and the configuration names. Wall types that framing does
        /// not handle are left out unless includeAllWallTypes is set. The first entry is selected.
        /// </summary>
        protected void Init(Document doc, IEnumerable<FrameConfigurationBase> allFramingConfigurations,
            List<FrameConfigurationBase> allSheathingConfigurations, IEnumerable<Type> hostObjectTypes,
            Func<HostObjAttributes, HostObjectAttrbutesAndLayerInfo> getLinkInfo, bool includeAllWallTypes,
            List<FrameConfigurationBase> allPartConfigurations = null)
        {
            Document = doc;
            AllFramingConfigurations = allFramingConfigurations.ToList();
            AllSheathingConfigurations = allSheathingConfigurations;
            AllPartConfigurations = allPartConfigurations ?? new List<FrameConfigurationBase>();
            InitAllProjectMaterials(doc);

            getLinkInfo = getLinkInfo ?? HostObjectAttrbutesAndLayerInfo.GetLinkInfo;
            foreach (var hostObjectType in hostObjectTypes)
            {
                foreach (var hostType in CollectorUtils.GetElementTypesOfClass(doc, hostObjectType).OfType<HostObjAttributes>())
                {
                    if (!includeAllWallTypes && hostType is WallType wallType && !IsWallTypeAllowed(wallType))
                    {
                        continue;
                    }

                    var linkInfo = getLinkInfo(hostType) ?? new HostObjectAttrbutesAndLayerInfo(hostType);
                    linkInfo.Update(hostType, AllProjectMaterials, AllFramingConfigurations, AllSheathingConfigurations, AllPartConfigurations);
                    FrameHostTypes.Add(linkInfo);
                }
            }

            SelectedFrameHostType = FrameHostTypes.FirstOrDefault();
        }
    }
}
