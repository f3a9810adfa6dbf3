// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GeometryInstance, a family's geometry placed by a transform.
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _symbolGeometry;

        public GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            _symbolGeometry = symbolGeometry ?? new GeometryElement(null);
            Transform = transform ?? Transform.Identity;
        }

        public Transform Transform { get; }

        public Element Symbol { get; set; }

        public GeometryElement GetSymbolGeometry() => _symbolGeometry;

        public GeometryElement GetSymbolGeometry(Transform transform) => _symbolGeometry.GetTransformed(transform);

        public GeometryElement GetInstanceGeometry() => _symbolGeometry.GetTransformed(Transform);

        public GeometryElement GetInstanceGeometry(Transform transform) => _symbolGeometry.GetTransformed(transform.Multiply(Transform));
    }
}
