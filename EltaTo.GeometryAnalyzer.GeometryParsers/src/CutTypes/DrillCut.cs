/*
 * Holds the parameters of a drilled hole. Type and Position come from the wrapped CutInfo when
 * CutData is set and from a private field otherwise, and every set writes to both places. AreEqual
 * matches drills by position and their numeric dimensions within DoubleUtilities tolerance. Equals
 * and GetHashCode compare GUIDs only.
 */
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class DrillCut : ICut, IEquatable<ICut>
    {
        private CutType _type;
        public CutInfo CutData { get; set; }
        /// <summary>
        /// The setter always updates the private field and also updates CutData when it is present,
        /// so the value survives CutData being cleared later. For example, if Type is set while
        /// CutData is null and CutData is then assigned, the getter returns CutData.Type, not the
        /// earlier value.
        /// </summary>
        public CutType Type { get => CutData != null ? CutData.Type : _type; set { if (CutData != null) CutData.Type = value; _type = value; } }
        public XYZ InsertionPoint { get; set; }
        public XYZ DepthPoint { get; set; }
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        private CutPosition _position;
        /// <summary>
        /// Uses the same scheme as Type. With CutData null the value sits in _position, and
        /// assigning CutData later makes the getter switch to CutData.Position.
        /// </summary>
        public CutPosition Position { get => CutData != null ? CutData.Position : _position; set { if (CutData != null) CutData.Position = value; _position = value; } }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double Diameter { get; set; }
        public double Radius { get; set; }
        public double CountersinkDepth { get; set; }
        public double CountersinkDiam { get; set; }
        /// <summary>
        /// Default text used when no countersink is given; it is not compared in AreEqual.
        /// </summary>
        public string CountersinkDepthType { get; set; } = "Without countersink";
        public double Depth { get; set; }
        public double CrossMeas1 { get; set; }
        public double CrossMeas1Op { get; set; }
        public double CrossMeas2 { get; set; }
        public double Angle { get; set; }
        public double Bevel { get; set; }
        /// <summary>
        /// Lower-case default text; it is not compared in AreEqual.
        /// </summary>
        public string SplinterFree { get; set; } = "no";
        public XYZ DepthDirection { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane crossMeasPlane1 { get; set; }
        public Plane crossMeasPlane2 { get; set; }
        public Curve Axis { get; set; }
        public ICut AlternativeCut { get; set; } = null;
        public override string ToString()
        {
            return Type.ToString();
        }
        /// <summary>
        /// Type is not compared, nor are Radius, CrossMeas1Op, the string fields, the direction,
        /// the planes or the axis. Any object that is not a DrillCut returns false.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is DrillCut)
            {
                DrillCut c = other as DrillCut;
                return
                    this.Position == c.Position &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromStart1, c.DistanceFromStart1) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromEnd1, c.DistanceFromEnd1) &&
                    DoubleUtilities.IsDoublesEqual(CrossMeas1, c.CrossMeas1) &&
                    DoubleUtilities.IsDoublesEqual(Angle, c.Angle) &&
                    DoubleUtilities.IsDoublesEqual(Bevel, c.Bevel) &&
                    DoubleUtilities.IsDoublesEqual(Diameter, c.Diameter) &&
                    DoubleUtilities.IsDoublesEqual(CountersinkDepth, c.CountersinkDepth) &&
                    DoubleUtilities.IsDoublesEqual(CountersinkDiam, c.CountersinkDiam) &&
                    DoubleUtilities.IsDoublesEqual(Depth, c.Depth) &&
                    DoubleUtilities.IsDoublesEqual(CrossMeas1, c.CrossMeas1) &&
                    DoubleUtilities.IsDoublesEqual(CrossMeas2, c.CrossMeas2);
            }
            else
                return false;
        }

        #region IEquatable
        /// <summary>
        /// A null argument gives false because other?.GUID is null.
        /// </summary>
        public bool Equals(ICut other)
        {
            return this.GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ICut);
        }
        #endregion
    }
}
