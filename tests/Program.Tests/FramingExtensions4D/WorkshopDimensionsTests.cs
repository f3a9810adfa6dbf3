/*
 * Tests workshop dimensioning. A callback built from dimensioning settings must put one
 * overall-length dimension in the view made from a matching item, and an update must replace it
 * rather than add a second. Frame dimension configurations are checked for their default items per
 * elevation and their read-only state after being read back. Tag settings are checked to save only
 * under a usable file name. Objects are built in new Document instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The dimensions that the dimensioning configurations of a workshop configuration put in an
    /// assembly's views.
    /// </summary>
    public class WorkshopDimensionsTests
    {
        /// <summary>A stud 4 long along x, its bottom at z = 1, whose faces can be dimensioned.</summary>
        private static Element Stud(Document doc)
        {
            var stud = new Element(doc);
            var profile = CurveLoop.Create(new List<Curve>
            {
                Line.CreateBound(new XYZ(0, 0, 1), new XYZ(4, 0, 1)), Line.CreateBound(new XYZ(4, 0, 1), new XYZ(4, 0.2, 1)),
                Line.CreateBound(new XYZ(4, 0.2, 1), new XYZ(0, 0.2, 1)), Line.CreateBound(new XYZ(0, 0.2, 1), new XYZ(0, 0, 1)),
            });
            // The 4 by 0.2 rectangle at z = 1 is extruded 0.5 up, so the stud spans x 0–4 and z
            // 1–1.5.
            var solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { profile }, XYZ.BasisZ, 0.5);
            // Each face gets a reference to the stud so a dimension can attach to it.
            foreach (Face face in solid.Faces)
                face.Reference = new Reference(stud);
            stud.Geometry = new GeometryElement(new GeometryObject[] { solid });
            return stud;
        }

        private static View View(Document doc, AssemblyViewConfigItem item)
        {
            // Right along X, up along Z and looking along −Y, the view shows the XZ plane at scale
            // 20.
            var view = new View(doc) { RightDirection = XYZ.BasisX, UpDirection = XYZ.BasisZ, ViewDirection = -XYZ.BasisY, Scale = 20 };
            // The item is stored on the view so the callback can tell which views the
            // configuration made.
            new AssemblyViewInfo(item).PersistOn(view);
            return view;
        }

        [Fact]
        public void AViewWhoseItemNamesADimensioningConfigurationGetsTheStudsOverallLengthBelowItAndAnUpdateReplacesIt()
        {
            var doc = new Document();
            var linear = new DimensionType(doc) { Name = "Linear" };
            // This snap distance of 0.01 sets how far below the stud the dimension line sits.
            linear.get_Parameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST).Set(0.01);
            var dimensioning = new SmartAssembliesSettingsVM
            {
                TotalDimensionType = new DimensionTypeConfigItem { UID = linear.UniqueId, Name = "Linear" },
                DistanceFromElementFactor = 1.5,
            };
            // An elevation of the assembly made from an item that names the dimensioning.
            var elevation = new AssemblyViewConfigItem
            {
                ViewName = "Elevation", ScheduleName = "Elevation schedule",
                DimensioningTemplate = new DimensioningConfigItem { DimensioningGUID = new GuidAndName(dimensioning.GUID, "Studs") },
            };
            // The configuration holds only the elevation item.
            var configuration = new DefaultWorkShopmanager
            {
                AssemblyViewsConfig = new AssemblyViewConfig { AssemblyViewConfigItems = new List<AssemblyViewConfigItem> { elevation } },
            };
            var stud = Stud(doc);
            var elevationView = View(doc, elevation);
            // A view the configuration did not make is left alone.
            var views = new List<View> { elevationView, new View(doc) };
            // The transaction is started before the callback and handed to it.
            var transaction = new Transaction(doc, "Assembly views");
            transaction.Start();

            // The second call differs only in the sixth argument, set to true. A single dimension
            // afterwards shows that it replaced the first.
            var dimension = SmartAssembliesAssemblyManager.GenerateCreateDimensionsCallBack(new List<SmartAssembliesSettingsVM> { dimensioning }, transaction, doc);
            dimension(configuration, new List<Element> { stud }, stud, views, new AssemblyInstance(doc), false, false);
            dimension(configuration, new List<Element> { stud }, stud, views, new AssemblyInstance(doc), true, false);

            var made = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Dimension)).Cast<Dimension>());
            Assert.Same(elevationView, made.View);
            Assert.Same(linear, made.DimensionType);
            // Two references, and a line from x = 0 along +X, measure the stud's full length.
            Assert.Equal(2, made.References.Size);
            var line = (Line)made.Curve;
            // Worked for the next check: 0.01 × 20 × 1.5 = 0.3, so the line lies at z 0.7, 0.3
            // under the stud's bottom at 1.
            Assert.Equal(0, line.GetEndPoint(0).X, 9);
            Assert.Equal(1, line.Direction.X, 9);
            // Below the stud by the type's snap distance at the view's scale, times the factor.
            Assert.Equal(1 - 0.01 * 20 * 1.5, line.GetEndPoint(0).Z, 9);
        }

        [Fact]
        public void AFramesFrontElevationAsksForItsStudLinesBelowAndOnlyItsFrontStaysEditableOnceRead()
        {
            // A front elevation asks for horizontal dimensions at the top and vertical at the
            // right, with studs and additional studs below. It is editable when built.
            var front = new FrameDimensionConfig(RevitAssemblyViewType.ElevationFront);
            Assert.Equal(new List<FrameDimensionType> { FrameDimensionType.Horizontal, FrameDimensionType.Vertical, FrameDimensionType.Studs, FrameDimensionType.AdditionalStuds },
                front.FrameDimensionsConfigItems.Select(x => x.FrameDimensioningType).ToList());
            Assert.Equal(new List<FrameDimensionPositionType> { FrameDimensionPositionType.Top, FrameDimensionPositionType.Right, FrameDimensionPositionType.Bottom, FrameDimensionPositionType.Bottom },
                front.FrameDimensionsConfigItems.Select(x => x.PositionType).ToList());
            Assert.False(front.ReadOnly);

            // A top elevation needs no stud dimension, places horizontals below and is read-only
            // from construction.
            var top = new FrameDimensionConfig(RevitAssemblyViewType.ElevationTop);
            Assert.False(top.IsDimensionNeeded(FrameDimensionType.Studs));
            Assert.Equal(FrameDimensionPositionType.Bottom, top.GetDimensionParameters(FrameDimensionType.Horizontal).PositionType);
            Assert.True(top.ReadOnly);

            // The back elevation of a sheathing layer, read from its file.
            var back = new FrameDimensionConfig(RevitAssemblyViewType.ElevationBack);
            // Before being read, the back elevation is neither read-only nor showing frame and
            // sheathing dimensions.
            Assert.False(back.ReadOnly || back.ViewGraphicsConfig.DimensionFrameAndSheetingVisible);
            // Initialising it as read for a sheathing layer makes it read-only and turns that
            // visibility on.
            back.InitAferDeserialized(new Document(), RevitAssemblyViewType.ElevationBack, FrameLayerType.Sheeting);
            Assert.True(back.ReadOnly);
            Assert.True(back.ViewGraphicsConfig.DimensionFrameAndSheetingVisible);
        }

        [Fact]
        public void TagSettingsSavedUnderANameThatIsNoFileNameAreNotReportedAsSaved()
        {
            // The "N" Guid format gives 32 hex digits, so each run writes its own file.
            var settings = new TagSettingsVM { ConfigurationName = "Tags " + Guid.NewGuid().ToString("N") };
            var file = Path.Combine(GLOBAL_PARAMETERS.GetDimensioningConfigPath(), settings.ConfigurationName + ".xml");
            try
            {
                // A name containing a path separator is expected to be reported as not saved.
                // Without an argument, the settings save under ConfigurationName in the
                // dimensioning folder.
                Assert.False(settings.Persist("Walls/North"));
                Assert.True(settings.Persist());
                Assert.True(File.Exists(file));
            }
            finally
            {
                // The file is removed even when an assertion fails; File.Delete does not throw for
                // a missing file.
                File.Delete(file);
            }
        }
    }
}
