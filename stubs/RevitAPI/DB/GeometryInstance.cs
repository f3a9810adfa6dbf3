// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GeometryInstance, a family symbol's geometry placed by a transform.
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        public GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            SymbolGeometry = symbolGeometry;
            Transform = transform;
        }

        internal GeometryElement SymbolGeometry { get; }

        public Transform Transform { get; }

        public GeometryElement GetSymbolGeometry() => SymbolGeometry;

        /// <summary>The symbol's geometry; the stand-in does not move solids, so it is the symbol geometry.</summary>
        public GeometryElement GetInstanceGeometry() => SymbolGeometry;
    }
}
