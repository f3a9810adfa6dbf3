// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GeometryElement, the geometry objects of an element.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        public GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = objects?.ToList() ?? new List<GeometryObject>();
        }

        public GeometryElement GetTransformed(Transform transform) =>
            new GeometryElement(_objects.Select(o => GeometryTransforms.Transformed(o, transform)));

        public BoundingBoxXYZ GetBoundingBox() => GeometryTransforms.BoxOf(_objects);

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _objects.GetEnumerator();
    }
}
