using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The nodes of a profile brought to the needed ones, place by place: a node of the same kind
    /// keeps its ridge (and the ridge's members) and takes the needed node's id, segments and
    /// line; a node of another kind, or one no longer needed, loses its ridge's members.
    /// </summary>
    public abstract class ProfileNodesUpdater<T> where T : ProfileNode
    {
        protected readonly WallFramingManager _frameManager;
        protected ProfileNodesUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            _frameManager = frameManager;
        }

        public void UpdateProfileNodes(List<T> current, List<T> needed)
        {
            if (current == null || needed == null)
            {
                return;
            }

            Document doc = _frameManager.FrameHost.Document;
            while (current.Count > needed.Count)
            {
                current[current.Count - 1]?.Ridge?.RemoveAllBeams(doc);
                current.RemoveAt(current.Count - 1);
            }

            for (int i = 0; i < needed.Count; i++)
            {
                if (i >= current.Count)
                {
                    current.Add(needed[i]);
                    continue;
                }

                T node = current[i];
                T neededNode = needed[i];
                if (node == null || neededNode == null || node.GetType() != neededNode.GetType())
                {
                    node?.Ridge?.RemoveAllBeams(doc);
                    current[i] = neededNode;
                    continue;
                }

                node.UID = neededNode.UID;
                node.LeftSegmentUID = neededNode.LeftSegmentUID;
                node.RightSegmentUID = neededNode.RightSegmentUID;
                node.Deleted = neededNode.Deleted;
                node.NeedsVerticalStud = neededNode.NeedsVerticalStud;
                Curve line = neededNode.Ridge?.ProfileCurve?.GetCurve();
                if (node.Ridge?.ProfileCurve != null && line != null)
                {
                    node.Ridge.ProfileCurve.SetCurve(line);
                }
                else
                {
                    node.Ridge?.RemoveAllBeams(doc);
                    node.Ridge = neededNode.Ridge;
                }
            }
        }
    }
}
