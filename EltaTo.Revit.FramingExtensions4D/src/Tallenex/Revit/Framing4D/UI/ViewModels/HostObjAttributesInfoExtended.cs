using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace Tallenex.Revit.Framing4D.UI.ViewModels
{
    /// <summary>
    /// A frame host type (a wall, floor or roof type) kept by its unique id, family name and
    /// type name, so that a saved choice finds the type again; for curtain walls also whether
    /// their centreline lies in the core layer.
    /// </summary>
    public class HostObjAttributesInfoExtended
    {
        public HostObjAttributesInfoExtended()
        {
        }

        public HostObjAttributesInfoExtended(HostObjAttributes frameHostType, bool curtainWallCenterlineIsInCoreLayer)
        {
            FrameHostType = frameHostType;
            CurtainWallCenterlineIsInCoreLayer = curtainWallCenterlineIsInCoreLayer;
            if (frameHostType != null)
            {
                Guid = frameHostType.UniqueId;
                FamilyName = frameHostType.FamilyName;
                TypeName = frameHostType.Name;
            }
        }

        /// <summary>
        /// The type in the open project; not saved.
        /// </summary>
        [XmlIgnore]
        public HostObjAttributes FrameHostType { get; set; }

        public string Guid { get; set; }

        public string FamilyName { get; set; }

        public string TypeName { get; set; }

        public bool CurtainWallCenterlineIsInCoreLayer { get; set; }

        /// <summary>
        /// The same type: same unique id, family name and type name.
        /// </summary>
        public bool IsEqual(string guid, string familyName, string typeName)
        {
            return Guid == guid && FamilyName == familyName && TypeName == typeName;
        }
    }
}
