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
            _objects = objects.ToList();
        }

        /// <summary>The same objects with the transform added to every instance (solids and curves are kept as they are).</summary>
        public GeometryElement GetTransformed(Transform transform) =>
            new GeometryElement(_objects.Select(o => o is GeometryInstance gi
                ? new GeometryInstance(gi.SymbolGeometry, transform.Multiply(gi.Transform))
                : o));

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
