/*
 * Builds framed walls and shared configuration pieces for the framing tests. Frame creates a
 * timber type, a one-layer wall type and a wall, then frames the wall's only layer with a
 * configuration whose stud block and nogging row are filled in. TimberConfig builds a
 * configuration in which studs and both plates use one timber type with b and h parameters. Block
 * wraps a type as a one-member join block, and Members reads back the location lines of the framed
 * instances.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using static Program.Tests.FramingExtensions4D.Walls;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// A wall 10 long and 8 high along X, of one timber layer, framed with studs 2 apart and one
    /// nogging row, as the framing manager frames it.
    /// </summary>
    public static class FramedWalls
    {
        public static WallFramingManager Frame(Document doc)
        {
            // This framing type is what the studs are made of; its unique id becomes the stud type
            // below.
            var timber = new FamilySymbol(doc)
            {
                Name = "45x145", Family = new Family(doc) { Name = "Timber" },
                Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming)
            };
            // A wall type with one structure layer made of a Timber material.
            var type = WallType(doc, (0.5, MaterialFunctionAssignment.Structure, Material(doc, "Timber")));
            var wall = Wall(doc, type, XYZ.Zero, new XYZ(10, 0, 0), 8);
            // Puts the wall in the walls category.
            wall.Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var config = new FrameConfigurationInfo("Exterior");
            config.DefaultWallFrame.SPLM = 2;
            config.DefaultVerticalStudsInfo.TypeUID = timber.UniqueId;
            // The stud block gets a single item of the timber type.
            config.DefaultVerticalStudsInfo.Block = new CustomConnectionBase();
            config.DefaultVerticalStudsInfo.Block.Definition.Items.Add(new CustomJoinItemWithType { TypeDefinition = new SerializedTypeByDepth(timber) });
            // Adds one nogging row built from the default nogging config, with no frame passed.
            config.NoggingsConfiguration.Noggings.Add(new NoggingSettings(NoggingInfo.GetConfig(), (TotalFrame)null));
            // Frames the type's first layer, which is its only layer here.
            var manager = new WallFramingManager(new FramingHost(wall), HostObjectProfileUtilities.GetAllLayers(type)[0], config);
            // FrameWall places the members. The returned manager then holds the frame and its host
            // for callers.
            manager.FrameWall();
            return manager;
        }

        /// <summary>A configuration that frames studs and plates of one timber type, 0.15 by 0.3, with studs 2 apart.</summary>
        public static FrameConfigurationInfo TimberConfig(Document doc, out FamilySymbol timber)
        {
            // The timber type is named 45x95 in the structural framing category.
            timber = new FamilySymbol(doc) { Name = "45x95", Family = new Family(doc) { Name = "Timber" }, Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) };
            // The b and h length parameters give the type its section of 0.15 by 0.3.
            timber.AddParameter(new InternalDefinition("b", SpecTypeId.Length), StorageType.Double).Set(0.15);
            timber.AddParameter(new InternalDefinition("h", SpecTypeId.Length), StorageType.Double).Set(0.3);
            var config = new FrameConfigurationInfo("Wood");
            config.DefaultVerticalStudsInfo.TypeUID = timber.UniqueId;
            // Studs, top plates and bottom plates each get a separate one-member block of the same
            // type.
            config.DefaultVerticalStudsInfo.Block = Block(timber);
            config.TopPlateSettings.Block = Block(timber);
            config.BottomPlateSettings.Block = Block(timber);
            // Studs are spaced 2 apart.
            config.DefaultWallFrame.Spacing = 2;
            return config;
        }

        /// <summary>A block of one member of the type.</summary>
        public static CustomConnectionBase Block(FamilySymbol type) => new CustomConnectionBase
        {
            Definition = { Items = { new CustomJoinItemWithType { JoinItemDefinition = { Count = 1 }, TypeDefinition = new SerializedTypeByDepth(type) } } }
        };

        /// <summary>The location lines of the members in the document.</summary>
        public static Line[] Members(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Where(x => x.Location is LocationCurve).Select(x => (Line)((LocationCurve)x.Location).Curve).ToArray();
    }
}
