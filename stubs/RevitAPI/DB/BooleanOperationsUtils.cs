// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BooleanOperationsUtils, boolean operations on solids (no solid modelling: faces and volumes are combined plainly).
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class BooleanOperationsUtils
    {
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType)
        {
            switch (booleanType)
            {
                case BooleanOperationsType.Union:
                    return new Solid(solid0.FaceList.Concat(solid1.FaceList), solid0.EdgeList.Concat(solid1.EdgeList), solid0.Volume + solid1.Volume);
                case BooleanOperationsType.Difference:
                    return new Solid(solid0.FaceList, solid0.EdgeList, solid0.Volume);
                default:
                    return new Solid(null, null, Math.Min(0, solid0.Volume));
            }
        }
    }
}
