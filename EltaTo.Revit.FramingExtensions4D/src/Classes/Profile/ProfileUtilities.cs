using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileUtilities
    {
        /// <summary>
        /// The point of the profile nearest the point: on its curves, or among their end points
        /// when onCurves is not set; null for an empty profile.
        /// </summary>
        public static XYZ GetClosestPoint(CurveArray profile, XYZ point, bool onCurves)
        {
            var curves = profile?.Cast<Curve>().ToList();
            if (curves == null || curves.Count == 0 || point == null)
            {
                return null;
            }

            var candidates = onCurves
                ? curves.Select(x => x.Project(point)?.XYZPoint).Where(x => x != null)
                : curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) });
            return candidates.OrderBy(x => x.DistanceTo(point)).FirstOrDefault();
        }
    }
}
