/*
 * Plain mutable copies of Revit geometry. Points and bounding boxes keep X, Y and Z as public
 * doubles, can be built from numbers or from an Autodesk.Revit.DB.XYZ, and GetXYZ turns a point
 * back into a Revit XYZ. BoundingBox stores its corners as this namespace's XYZ, not Revit's, so
 * it copies any Revit corners it is given.
 */
using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Serialization
{
    public class PelreLiaCutPoint
    {
        public double X;
        public double Y;
        public double Z;

        public PelreLiaCutPoint()
        {

        }
        public PelreLiaCutPoint(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        public PelreLiaCutPoint(Autodesk.Revit.DB.XYZ xyz)
        {
            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }
        public Autodesk.Revit.DB.XYZ GetXYZ()
        {
            return new Autodesk.Revit.DB.XYZ(X, Y, Z);
        }
    }
    public class BoundingBox
    {
        public XYZ Min;
        public XYZ Max;

        public BoundingBox()
        {

        }
        /// <summary>
        /// The last two parameters set the maximum Y and Z, despite their names.
        /// </summary>
        public BoundingBox(double MinX, double MinY, double MinZ, double MaxX, double MaxXY, double MaxXZ)
        {
            Min = new XYZ(MinX, MinY, MinZ);
            Max = new XYZ(MaxX, MaxXY, MaxXZ);
        }
        public BoundingBox(Autodesk.Revit.DB.XYZ min, Autodesk.Revit.DB.XYZ max)
        {
            Min = new XYZ(min);
            Max = new XYZ(max);
        }
    }


    public class XYZ
    {
        public double X;
        public double Y;
        public double Z;


        public XYZ()
        {

        }
        public XYZ(Autodesk.Revit.DB.XYZ xyz)
        {
            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }
        public XYZ(Double x, Double y, Double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        public Autodesk.Revit.DB.XYZ GetXYZ()
        {
            return new Autodesk.Revit.DB.XYZ(X, Y, Z);
        }
        /// <summary>
        /// Keeps X and Y but takes Z from the argument, so (1, 2, 3) with z = 0 gives (1, 2, 0).
        /// </summary>
        public Autodesk.Revit.DB.XYZ GetXYZWithZ(Double z)
        {
            return new Autodesk.Revit.DB.XYZ(X, Y, z);
        }

        public void AddTranslationVec(XYZ transaltionVec)
        {
            // A null vector leaves the point unchanged instead of throwing.
            if (transaltionVec != null)
            {
                X += transaltionVec.X;
                Y += transaltionVec.Y;
                Z += transaltionVec.Z;
            }
        }
    }

}
