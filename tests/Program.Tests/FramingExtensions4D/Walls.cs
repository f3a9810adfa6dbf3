using System.Linq;
using Autodesk.Revit.DB;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// Layered wall types and walls in a stand-in document, as the framing jobs find them.
    /// </summary>
    public static class Walls
    {
        public static ElementId Material(Document doc, string name) => Autodesk.Revit.DB.Material.Create(doc, name);

        /// <summary>A wall type with layers given from the exterior as (width, function, material).</summary>
        public static WallType WallType(Document doc, params (double Width, MaterialFunctionAssignment Function, ElementId Material)[] layers)
        {
            var type = new WallType(doc) { Name = "Wall type" };
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(
                layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.Material)).ToList()));
            return type;
        }

        /// <summary>A wall of the type along the line, of the height.</summary>
        public static Wall Wall(Document doc, WallType type, XYZ start, XYZ end, double height)
        {
            var wall = new Wall(doc) { WallType = type, Location = new LocationCurve(Line.CreateBound(start, end)) };
            wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).Set(height);
            return wall;
        }
    }
}
