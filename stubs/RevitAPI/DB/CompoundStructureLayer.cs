// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CompoundStructureLayer, one layer of a compound structure.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// One layer of width, function and material, with MaterialId invalid unless it is set.
    /// </summary>
    public class CompoundStructureLayer : APIObject
    {
        public CompoundStructureLayer()
        {
        }

        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; set; }

        public MaterialFunctionAssignment Function { get; set; }

        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;

        public int LayerId { get; internal set; }
    }
}
