/*
 * Represents a cut that carries no machining. It can only be made through Create, because the
 * constructor is private. Every instance shares the one fixed EmptyCutGuid, so any two empty cuts
 * are Equals, hash alike and pass AreEqual. EmptyList hands out a fresh empty list of cuts on each
 * call.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class EmptyCut : ICut
    {
        /// <summary>
        /// Equals compares GUID strings, so any ICut whose GUID holds this same string also counts
        /// as equal to an empty cut.
        /// </summary>
        public static string EmptyCutGuid { get; } = "F0515CC1-9C38-4072-8403-81D815411E39";

        public string GUID { get; set; } = EmptyCutGuid;
        public CutInfo CutData { get; set; }
        public CutType Type { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public CutPosition Position { get; set; }
        public ICut AlternativeCut { get; set; }
        public XYZ InsertionPoint { get; set; }

        private EmptyCut()
        {
        }
        public override string ToString()
        {
            // Create never assigns Type, so this prints the enum's default value unless a caller
            // sets Type.
            return Type.ToString();
        }
        public virtual bool AreEqual(ICut other)
        {
            if (other is EmptyCut)
            {
                return true;
            }
            return false;
        }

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

        public static ICut Create()
        {
            return new EmptyCut();
        }
        public static List<ICut> EmptyList()
        {
            return new List<ICut>();
        }
    }
}
