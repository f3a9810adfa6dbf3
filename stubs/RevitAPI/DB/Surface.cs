// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Surface, the base of analytic surfaces.
namespace Autodesk.Revit.DB
{
    public abstract class Surface : APIObject
    {
        public bool OrientationMatchesParametricOrientation { get; protected set; } = true;

        public abstract void Project(XYZ point, out UV uv, out double distance);

        public abstract XYZ Evaluate(UV parameters);
    }
}
