/*
 * Holds the data for one cut described by a list of profile curves, with the planes and distances
 * that place it on the part. Type is passed through to the CutInfo in CutData, so CutData must be
 * assigned before Type is read or written. Position is stored on the object itself. Two
 * comparisons exist side by side: AreEqual matches cuts by position, type, curves and distances,
 * while Equals and GetHashCode use only the GUID string, so separately created cuts stay distinct
 * in hash-based collections.
 */
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Geometry.Extensions;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using System;
using System.Collections.Generic;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class ProfileContourCut : ICut, IEquatable<ICut>
    {
        /// <summary>
        /// Each instance gets a new GUID string when it is created. It is the only input to Equals
        /// and GetHashCode, so copying it to another cut makes the two compare equal.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public BoundingPlanes BP = null;
        public CutInfo CutData { get; set; }
        /// <summary>
        /// There is no fallback: with CutData null, both the getter and the setter throw
        /// NullReferenceException, and so does ToString, which reads Type.
        /// </summary>
        public CutType Type { get => CutData.Type; set => CutData.Type = value; }
        public XYZ InsertionPoint { get; set; }
        public CutPosition Position { get; set; }
        public Plane PositionPlane { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; } // расстояние от конечной точки распознавания геометрии до крайней оси детали
        public double DistanceFromReferenceSide { get; set; }
        public List<Curve> ProfileCurves { get; set; } = new List<Curve>();

        public Plane XDistancePlane { get; set; }
        public Plane YDistancePlane { get; set; }
        public Plane ZDistancePlane { get; set; }
        public double CutDepth { get; set; } // Не глубина выреза а координата глубиной точки профиля выреза которая дальше всего на ось глубины отстоит.
        public bool GoesThrough { get; set; }
        public VectorDirection ToolSideOrientation { get; set; }
        public ICut AlternativeCut { get; set; }
        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {
            // Any exception during the comparison, for example from a null ProfileCurves list on
            // either side, is caught and the method returns false.
            try
            {
                if (other is ProfileContourCut)
                {
                    var otherCut = other as ProfileContourCut;
                    // The count check runs before the list comparison, so lists of different
                    // length are rejected without calling it. Insertion point, planes, CutDepth,
                    // GoesThrough and tool side orientation are not compared.
                    return this.Position == otherCut.Position &&
                        this.Type == otherCut.Type &&
                        ProfileCurves.Count == otherCut.ProfileCurves.Count &&
                        this.ProfileCurves.AreEqual(otherCut.ProfileCurves) &&
                        this.DistanceFromStart1.IsDoubleEqual(otherCut.DistanceFromStart1) &&
                        this.DistanceFromEnd1.IsDoubleEqual(otherCut.DistanceFromEnd1) &&
                        this.DistanceFromReferenceSide.IsDoubleEqual(otherCut.DistanceFromReferenceSide);
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Reference equality 
        /// </summary>
        public bool Equals(ICut other)
        {
            return GUID == other?.GUID;
        }

        /// <summary>
        /// Hash by reference
        /// </summary>
        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }

        /// <summary>
        /// Optional – lets you use it in non-generic contexts
        /// </summary>
        public override bool Equals(object? obj)
        {
            return Equals(obj as ICut);
        }
    }
}
