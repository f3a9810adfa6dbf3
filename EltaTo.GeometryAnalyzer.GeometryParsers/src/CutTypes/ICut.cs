using System;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A parsed cut or machining operation on a beam. Equals compares identity (GUID); AreEqual
    /// compares the cut's shape and place.
    /// </summary>
    public interface ICut : IEquatable<ICut>
    {
        string GUID { get; }
        CutInfo CutData { get; }
        CutType Type { get; }
        CutPosition Position { get; }
        double DistanceFromStart1 { get; }
        double DistanceFromEnd1 { get; }
        XYZ InsertionPoint { get; }
        bool AreEqual(ICut other);
    }
}
