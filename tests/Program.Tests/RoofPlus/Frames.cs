using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Program.Tests.FramingExtensions4D;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// A framed host as framing leaves it: members that carry their host, and the host's stored
    /// frame whose stud segments hold those members.
    /// </summary>
    internal static class Frames
    {
        public static Wall Wall(Document doc)
        {
            var wall = Walls.Wall(doc, Walls.WallType(doc, (0.3, MaterialFunctionAssignment.Structure, Walls.Material(doc, "Studs"))), XYZ.Zero, new XYZ(10, 0, 0), 8);
            wall.Category = Category.GetCategory(doc, BuiltInCategory.OST_Walls);
            return wall;
        }

        public static FamilyInstance Member(Document doc, XYZ start, XYZ end) => new FamilyInstance(doc)
        {
            Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming),
            Location = new LocationCurve(Line.CreateBound(start, end)),
        };

        /// <summary>The host's frame of its first layer with one stud a member, stored on the host.</summary>
        public static TotalFrame FrameStuds(Element host, params FamilyInstance[] studs)
        {
            var layer = HostObjectProfileUtilities.GetAllLayers((HostObjAttributes)host.Document.GetElement(host.GetTypeId()))[0];
            var frame = new TotalFrame { LayerInfo = new HostObjectLayerForConfig(host.Document, layer) };
            frame.CommonWallFrameInfo.WallUID = host.UniqueId;
            var group = new VerticalFrameSegmentGroup(FrameSide.Left, 1);
            foreach (var stud in studs)
            {
                var segment = new VerticalFrameSegment(((LocationCurve)stud.Location).Curve, group.Segments.Count + 1);
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(stud));
                group.Segments.Add(segment);
                StudInfo.PersistOn(stud, host.UniqueId);
            }

            frame.VerticalSegmentGroups.Add(group);
            frame.PersistOn(new FramingHost(host), layer);
            return frame;
        }

        /// <summary>
        /// The host's frame of its first layer, laid out along the host, with the members as its end members: the
        /// first at the left end, the others at the right end; stored on the host.
        /// </summary>
        public static TotalFrame FrameEnds(Element host, params FamilyInstance[] members)
        {
            var layer = HostObjectProfileUtilities.GetAllLayers((HostObjAttributes)host.Document.GetElement(host.GetTypeId()))[0];
            var frame = new TotalFrame { DefaultFrameInfo = new DefaultFrameInfo() };
            frame.CommonWallFrameInfo.SetFromHost(new FramingHost(host), null);
            for (int i = 0; i < members.Length; i++)
            {
                var end = new EndFrameSegment { Side = i == 0 ? FrameSide.Left : FrameSide.Right };
                end.ProfileCurve.SetCurve(((LocationCurve)members[i].Location).Curve);
                end.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(members[i]));
                frame.SideSegments.Add(end);
                StudInfo.PersistOn(members[i], host.UniqueId);
            }

            frame.PersistOn(new FramingHost(host), layer);
            return frame;
        }

        /// <summary>A brace of the member added to the host's stored frame.</summary>
        public static void Brace(Element host, TotalFrame frame, FamilyInstance member)
        {
            var brace = new DiagonalFrameSegment(((LocationCurve)member.Location).Curve, 1, FrameSide.Left, default, false);
            brace.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(member));
            frame.BracingManager = new BracingManager();
            frame.BracingManager.Braces.Add(brace);
            StudInfo.PersistOn(member, host.UniqueId);
            frame.PersistOn(new FramingHost(host), frame.LayerInfo.MainLayer);
        }

        /// <summary>A nogging of the member added to the host's stored frame.</summary>
        public static void Nogging(Element host, TotalFrame frame, FamilyInstance member)
        {
            var nogging = new HorizontalFrameSegment(((LocationCurve)member.Location).Curve, 1);
            nogging.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(member));
            var row = new NoggingsManager();
            row.Noggings.Add(nogging);
            frame.NoggingManagers.Managers.Add(row);
            StudInfo.PersistOn(member, host.UniqueId);
            frame.PersistOn(new FramingHost(host), frame.LayerInfo.MainLayer);
        }

        public static TotalFrame StoredFrame(Element host) => new FramingHost(host).GetTotalFramesFromElement().Single();
    }
}
