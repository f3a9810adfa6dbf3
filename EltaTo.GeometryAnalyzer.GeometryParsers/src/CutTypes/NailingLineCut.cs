/*
 * Describes a nailing line from a start point to an end point, with spacing, nail points and nail
 * data. Unlike the mark cut, its Type and Position live only in local fields and ignore CutData.
 * Identity follows a per-instance GUID, and AreEqual compares position, type, distances and the
 * two end points.
 */
using EltaTo.Geometry.Extensions;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class NailingLineCut : ICut
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Starts as NailingLine and is never read from or written to CutData.
        /// </summary>
        private CutType _type = CutType.NailingLine;
        CutPosition _position;

        public CutInfo CutData { get; set; }
        public CutType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public XYZ InsertionPoint { get; set; }

        /// <summary>
        /// Another name for InsertionPoint: setting either one changes both.
        /// </summary>
        public XYZ StartP
        {
            get
            {
                return InsertionPoint;
            }
            set
            {
                InsertionPoint = value;
            }
        }
        public XYZ EndP { get; set; }
        public double Spacing { get; set; }
        /// <summary>
        /// Public field that starts at 20. It is not compared in AreEqual.
        /// </summary>
        public int ToolID = 20;
        public Plane CutPositionPlane { get; set; }
        public CutPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public Curve NailingCurve { get; set; }
        public ICut AlternativeCut { get; set; }
        public List<XYZ> NailingPoints { get; set; }
        public double NailLength { get; set; }
        /// <summary>
        /// Thickness of the material to be nailed.
        /// </summary>
        public double NailedThickness { get; set; }

        public NailingLineCut()
        {
        }
        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {
            if (other is NailingLineCut)
            {
                NailingLineCut nl = other as NailingLineCut;
                // The ?. call with == true turns a null start or end point into false, so two
                // lines that both lack a start point do not match. Spacing, nailing points, nail
                // length, nailed thickness and the curve are not compared.
                if (Position == nl.Position && Type == nl.Type
                    && Position == nl.Position
                    && DistanceFromStart1.IsDoublesEqual(nl.DistanceFromStart1)
                    && DistanceFromEnd1.IsDoublesEqual(nl.DistanceFromEnd1)
                    && StartP?.AreEqual(nl.StartP) == true
                    && EndP?.AreEqual(nl.EndP) == true)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Compares GUIDs only, so two lines with identical geometry are still different unless
        /// they share a GUID.
        /// </summary>
        public bool Equals(ICut other)
        {
            return GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ICut);
        }
    }
}
