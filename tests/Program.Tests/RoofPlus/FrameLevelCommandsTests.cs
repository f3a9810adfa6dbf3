/*
 * Checks the commands that act on a roof's whole frame. The inherited FramedRoof builds a framed
 * roof whose six members are read back through Members, Rafters and Plates. The local overload
 * then rewrites the stored frame's spacing without reframing, so the members and the stored
 * setting differ until a command acts. Each test runs one command on the roof or a plate and
 * checks both the model and the frame read back with StoredFrame.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>The commands on the whole frame of a framed roof: its settings, its details and its framing anew.</summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class FrameLevelCommandsTests : FramedRoofCommands
    {
        /// <summary>Where the rafters start along the eave, from left to right.</summary>
        private double[] RafterXs() => Rafters().Select(x => Math.Round(Start(x).X, 6)).ToArray();

        /// <summary>The roof framed, its stored frame then given the spacing.</summary>
        private RoofBase FramedRoof(double spacing)
        {
            var roof = FramedRoof();
            var frame = StoredFrame(roof);
            // Only the stored setting changes here; the rafters keep their places until an update
            // or default framing command lays them again.
            frame.CommonWallFrameInfo.Spacing = spacing;
            frame.PersistOn(new FramingHost(roof), frame.LayerInfo.MainLayer);
            return roof;
        }

        [Fact]
        public void Deleting_the_frame_details_of_a_selected_roof_deletes_the_details_and_drops_their_settings_from_the_stored_frame()
        {
            var roof = FramedRoof();
            var detail = Frames.Member(Doc, new XYZ(1, 0, 3), new XYZ(1, 1, 3.5));
            var frame = StoredFrame(roof);
            // The detail counts as one of the frame's details only through its uid in
            // PlacedElements, which is what the delete command follows.
            frame.DetailsOnHorizontalManager = new VerticalHolesManager { PlacedElements = { detail.UniqueId } };
            frame.PersistOn(new FramingHost(roof), frame.LayerInfo.MainLayer);
            string uid = detail.UniqueId;

            Assert.Equal(Result.Succeeded, Run("cDeleteFrameDetails", roof));

            Assert.Null(Doc.GetElement(uid));
            Assert.Null(StoredFrame(roof).DetailsOnHorizontalManager);
            // Six members remain after deleting, so the roof's own framing is left alone and only
            // the detail goes.
            Assert.Equal(6, Members().Length);
        }

        [Fact]
        public void Changing_a_selected_roof_to_its_default_framing_frames_it_again_by_its_layers_configuration()
        {
            var roof = FramedRoof(3);
            Assert.Equal(Result.Succeeded, Run("cUpdateFrame", roof));
            // Spacing 3 first gives three rafters, so the later even spacing of 2 cannot come from
            // leftover members.
            Assert.Equal(3, Rafters().Length);

            Assert.Equal(Result.Succeeded, Run("cChangeToDefaultWallFraming", roof));

            // Three gaps of 2 between neighbouring rafters mean four rafters laid at the default
            // spacing, and the stored frame records that spacing too.
            Assert.Equal(new[] { 2.0, 2, 2 }, RafterXs().Skip(1).Select((x, i) => Math.Round(x - RafterXs()[i], 6)));
            Assert.Equal(2, StoredFrame(roof).CommonWallFrameInfo.Spacing);
            Assert.Equal(6, Members().Length);
        }

        [Fact]
        public void Updating_a_selected_roofs_frame_by_maximal_spacing_lays_its_rafters_at_the_largest_even_spacing_within_its_spacing()
        {
            var roof = FramedRoof(3);

            Assert.Equal(Result.Succeeded, Run("cUpdateFrameByMaxSpacing", roof));

            // 10 between the ends in as few bays as keep within 3: four bays of 2.5.
            Assert.Equal(2.5, StoredFrame(roof).CommonWallFrameInfo.Spacing, 6);
            // At spacing 2.5 the rafters found lie two equal gaps apart.
            Assert.Equal(new[] { 2.5, 2.5 }, RafterXs().Skip(1).Select((x, i) => Math.Round(x - RafterXs()[i], 6)));
        }

        [Fact]
        public void Setting_the_lowest_framing_point_to_a_selected_plate_keeps_its_height_and_writes_each_members_height_above_it()
        {
            FramedRoof();
            foreach (var member in Members())
            {
                // The command writes each member's height into this parameter, so every member
                // needs it beforehand.
                member.AddParameter(new InternalDefinition("FM Delta Z", SpecTypeId.Length), StorageType.Double);
            }

            // The first plate's start height is the eave, which the command should store as the
            // lowest framing point.
            double eave = Start(Plates()[0]).Z;

            Assert.Equal(Result.Succeeded, Run("cSetLowestFramingPoint", Plates()[0]));

            Assert.Equal(eave, DeltaZFromProjectPersistedPoint.GetLowestFramingPointZ(Doc));
            // Every member starts at its lowest end.
            Assert.All(Members(), x => Assert.Equal(Start(x).Z - eave, x.LookupParameter("FM Delta Z").AsDouble(), 6));
            // The second plate lies more than 2.5 above the first, so the written values are real
            // heights and not all zero.
            Assert.True(Plates()[1].LookupParameter("FM Delta Z").AsDouble() > 2.5);
        }

        [Fact]
        public void Opening_the_dimensioning_plane_of_a_selected_roof_makes_the_middle_of_its_framed_layer_the_work_plane_of_the_view()
        {
            var roof = FramedRoof();

            Assert.Equal(Result.Succeeded, Run("cOpenDimensioningPlane", roof));

            var plane = Doc.ActiveView.SketchPlane.GetPlane();
            // The roof face's normal comes from the cross product of two corner edges. The view
            // plane's normal must be parallel to it, and a zero cross product shows that whichever
            // way it points.
            var normal = (Corners[1] - Corners[0]).CrossProduct(Corners[2] - Corners[1]).Normalize();
            Assert.True(plane.Normal.CrossProduct(normal).IsZeroLength());
            // The plane lies 0.25 from the corner along that normal, measured without sign.
            Assert.Equal(0.25, Math.Abs((Corners[0] - plane.Origin).DotProduct(normal)), 6);
        }

        [Fact]
        public void Reversing_the_frame_end_intersection_resolve_type_stores_the_other_type_at_each_end_of_the_selected_roofs_frame_that_has_a_connection()
        {
            var roof = FramedRoof();
            var frame = StoredFrame(roof);
            // Only the first side segment gets a connection, so the second shows that ends without
            // one are skipped.
            frame.SideSegments[0].ConnectionConfig = new RotatableConnectionBase();
            frame.PersistOn(new FramingHost(roof), frame.LayerInfo.MainLayer);

            Assert.Equal(Result.Succeeded, Run("cReverseOpeningFrameEndIntersectionResolveType", roof));

            Assert.Equal(ElementIntersectsBoundingBoxResolveType.Move, StoredFrame(roof).SideSegments[0].ConnectionConfig.MiscFrameEndSettings.IntersectionResolveType);
            Assert.Null(StoredFrame(roof).SideSegments[1].ConnectionConfig);
        }
    }
}
