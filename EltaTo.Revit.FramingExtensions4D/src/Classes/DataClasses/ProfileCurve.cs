using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The line a segment's members are laid on, with the slots of the beams placed along it.
    /// </summary>
    public class ProfileCurve
    {
        private readonly List<Func<string, bool>> _beamExistPredicates = new List<Func<string, bool>>();

        public SerializableCurve Curve { get; set; }

        public FramingBeamsManager FramingBeamsMngr { get; set; } = new FramingBeamsManager();

        public void SetCurve(Curve curve)
        {
            Curve = curve == null ? null : new SerializableCurve(curve);
        }

        public Curve GetCurve()
        {
            return Curve?.GetLine();
        }

        public Line GetLine()
        {
            return Curve?.GetLine();
        }

        public XYZ GetStartPoint()
        {
            return Curve?.StartPoint?.GetXYZ();
        }

        public XYZ GetEndPoint()
        {
            return Curve?.EndPoint?.GetXYZ();
        }

        /// <summary>
        /// The unit direction from the start point to the end point.
        /// </summary>
        public XYZ GetVector()
        {
            return (GetEndPoint() - GetStartPoint()).Normalize();
        }

        public double GetLength()
        {
            return GetStartPoint().DistanceTo(GetEndPoint());
        }

        /// <summary>
        /// The curve moved by offset along the vector.
        /// </summary>
        public Curve GetCurvePushed(XYZ vector, double offset)
        {
            return GetCurve().CreateTransformed(Transform.CreateTranslation(vector.Normalize() * offset));
        }

        public bool IsEqualCurves(Curve curve)
        {
            return curve != null && Curve != null &&
                   curve.GetEndPoint(0).IsAlmostEqualTo(GetStartPoint()) &&
                   curve.GetEndPoint(1).IsAlmostEqualTo(GetEndPoint());
        }

        public List<FramingBeam> GetAllFramingBeams()
        {
            return FramingBeamsMngr?.FramingBeams?.Where(x => x != null).ToList() ?? new List<FramingBeam>();
        }

        public bool HasFramingBeams()
        {
            return GetAllFramingBeams().Count > 0;
        }

        /// <summary>
        /// The beams of every slot in the model, split pieces included.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return GetAllFramingBeams().SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>
        /// The beams of the slots with the given tag; the split pieces of a split beam are
        /// given in its place unless asked for.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, string tag, bool includeSplits)
        {
            return GetAllFramingBeams()
                .Where(x => (x.Tag ?? string.Empty) == (tag ?? string.Empty))
                .SelectMany(x => x.GetBeamAndSplittedBeams(doc, includeSplits))
                .ToList();
        }

        public bool HasBeams(Document doc)
        {
            return GetAllBeams(doc).Count > 0;
        }

        /// <summary>
        /// True when the user pinned one of the beams: the framing steps leave such beams as
        /// they are.
        /// </summary>
        public bool IsAnyBeamLocked(Document doc)
        {
            return GetAllBeams(doc).Any(x => x.Pinned);
        }

        /// <summary>
        /// Deletes the beams from the model; the slots and their settings stay.
        /// </summary>
        public void RemoveAllBeams(Document doc)
        {
            GetAllFramingBeams().ForEach(x => x.RemoveAll(doc));
        }

        /// <summary>
        /// A test whether a beam, by unique id, is laid on this curve. The test is kept alive
        /// with the curve.
        /// </summary>
        public WeakFunc<string, bool> GetBeamExistInFramePredicate()
        {
            Func<string, bool> exists = uid => FramingBeamsMngr?.IsBeamPresent(uid) ?? false;
            _beamExistPredicates.Add(exists);
            return new WeakFunc<string, bool>(exists);
        }
    }
}
