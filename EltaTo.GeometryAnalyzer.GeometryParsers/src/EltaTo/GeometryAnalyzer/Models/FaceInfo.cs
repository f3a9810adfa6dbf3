/*
 * Wraps a Revit Face together with its owning element, solid, reference and transforms, and offers
 * static helpers that build such wrappers from element geometry, host-object layer references or
 * bare solids, then search, order, compare and group them. The collecting methods create the
 * wrappers. Most other helpers take lists of them and rely on each instance's lazily cached
 * EdgesAll and its normal N, matching edges either exactly through EdgeUtils.IsEqual or by curve
 * comparison at tolerances of 0.0001 or 0.001. Equality and hashing use a random GUID made per
 * instance, so the same face wrapped twice gives two distinct keys, while IsEqualTo compares
 * stable reference strings and geometry instead. JoinedFaces is only read here, feeding
 * NotConnectedEdges, FindJoindedFaceByEdgeCurve and FindCommonFaces. Most helpers swallow
 * exceptions and return an empty list, null or false.
 */
using EltaTo.Common.ExtensionMethods;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.ExtensionMethods;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.ElementUtils.ExtensionMethods;
using EltaTo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using EltaTo.Utilities;
using EltaTo.Geometry.Comparers;

namespace EltaTo.GeometryAnalyzer.Models
{
    /// <summary>
    /// Instances are mutable bags of related geometry. Every property has a public setter, and F is
    /// the member nearly all computed properties and helpers depend on, so F must be set before N
    /// (unless overridden), C, P, EdgesAll or any edge search is used.
    /// </summary>
    public class FaceInfo : IEquatable<FaceInfo>
    {
        /// <summary>
        /// Used by the collection helpers through object initializers. No stable representation
        /// string is computed on this path, so RefreshFaceByStableRepresentation has nothing to
        /// parse for such instances unless StableRepresentationGuid is assigned afterwards.
        /// </summary>
        public FaceInfo() { }
        public FaceInfo(Face f, Element e, Transform t) : this(f, e, null, t) { }
        /// <summary>
        /// The stable string is taken only when element, face and face reference are all present,
        /// because ConvertToStableRepresentation needs the element's document. The reference itself
        /// is not stored, so R later falls back to F.Reference.
        /// </summary>
        public FaceInfo(Face f, Element e, Solid s, Transform t)
        {
            F = f;
            E = e;

            if (e != null && f != null && f.Reference != null)
                _stableRepresentationGuid = f.Reference.ConvertToStableRepresentation(e.Document);

            S = s;
            T = t;
        }
        /// <summary>
        /// Here the explicit reference is both stored in R and converted to a stable string. The
        /// conversion dereferences e.Document whenever r is non-null, so e must not be null in that
        /// case.
        /// </summary>
        public FaceInfo(Face f, Reference r, Element e)
        {
            F = f;
            E = e;

            if (r != null)
                _stableRepresentationGuid = r.ConvertToStableRepresentation(e.Document);

            R = r;
        }
        /// <summary>
        /// Unlike the other reference constructor, this one computes no stable string. It records
        /// the link transform, which switches IsLinked on and makes C return link-space centres.
        /// </summary>
        public FaceInfo(Face f, Reference r, Element e, Transform tLinked)
        {
            F = f;
            E = e;

            R = r;

            TLinked = tLinked;
        }

        /// <summary>
        /// Holds the output of Reference.ConvertToStableRepresentation when one of the constructors
        /// could produce it, or whatever is assigned through the property.
        /// RefreshFaceByStableRepresentation parses it back against E.Document to recover the face.
        /// </summary>
        private string _stableRepresentationGuid;
        public string StableRepresentationGuid
        {
            get => _stableRepresentationGuid;
            set => _stableRepresentationGuid = value;
        }

        public Face F { get; set; }

        /// <summary>
        /// Set by GetFacesAll to the Transform of the GeometryInstance a face came from and left
        /// null for top-level solids. ConvertToFaceAndTransfoms forwards it, while C, P and N
        /// ignore it.
        /// </summary>
        public Transform T { get; set; }

        #region regular linked (not nested) element Tansformation
        public Transform TLinked { get; set; }               //seems strange but this transformation is only for linked but not nested elements

        /// <summary>
        /// True exactly when TLinked was supplied, which in the shown constructors happens only
        /// through the four-argument reference overload.
        /// </summary>
        public bool IsLinked => TLinked != null;
        #endregion

       #region vectors and translations by face orientation and direction
        public FrameVectorBase FaceVectors { get; set; }
        #endregion

        /// <summary>
        /// Owning element. GetFacesAll(List&lt;Solid&gt;) leaves it null, which disables
        /// RefreshFaceByStableRepresentation for those instances.
        /// </summary>
        public Element E { get; set; }
        /// <summary>
        /// Solid the face was read from. It is filled by the GetFacesAll overloads and the
        /// three-element constructor, and stays null otherwise.
        /// </summary>
        public Solid S { get; set; }

        private Reference _r;

        /// <summary>
        /// Face Refernce representation
        /// </summary>
        public Reference R
        {
            // An explicitly assigned reference wins. Otherwise the live F.Reference is returned,
            // and null comes back when no face is set.
            get
            {
                if (_r == null)
                {
                    if (F != null)
                        return F.Reference;
                    return null;
                }
                else
                    return _r;
            }
            set => _r = value;
        }

        #region Face characteristics

        /// <summary>
        /// When assigned, this value overrides the normal computed from F. Nothing in this class
        /// clears it, so it must be reset by hand if F is replaced.
        /// </summary>
        public XYZ _n;

        public XYZ N
        {
            // Without an override the normal is recomputed from F on every read, so callers in
            // tight loops (GroupFacesByNormals reads it up to three times per face) pay that cost
            // each time.
            get
            {
                if (_n != null)
                    return _n;
                else
                    return F.GetNormal();
            }
            set => _n = value;
        }

        public XYZ C
        {
            // The centre is taken in F's own coordinates and moved only by TLinked. T is not
            // applied, so for faces collected from geometry instances the centre stays in whatever
            // space F itself is expressed in.
            get
            {
                XYZ c = F.GetFaceCenter(null);
                if (c != null && TLinked != null)
                    c = TLinked.OfPoint(c);

                return c;
            }
        }

        public Plane P
        {
            // Built from N and the untransformed origin of F, so it is the face's infinite carrier
            // plane in F's own coordinates. Intersection helpers that use P can therefore report
            // hits outside the face boundary.
            get => PlaneUtils.NewPlane(N, F.GetNotTransformedOrigin());
        }

        public Plane PlaneByCenter
        {
            // Same normal as P but anchored at C. For a linked face the anchor is moved by TLinked
            // while N is not.
            get => PlaneUtils.NewPlane(N, C);
        }

        #endregion

        #region edges
        /// <summary>
        /// Lazily filled cache for EdgesAll. Once filled it is never recomputed automatically, even
        /// if F is later replaced.
        /// </summary>
        private List<Edge> _edgesAll;

        public List<Edge> EdgesAll
        {
            // The first read fills the cache from F.GetEdges. Every edge-based search in this
            // class goes through this getter, so a null F makes those searches throw, and their
            // catch blocks turn that into an empty, null or false result.
            get
            {
                if (_edgesAll == null)
                    _edgesAll = F.GetEdges();

                return _edgesAll;
            }
            set
            {
                _edgesAll = value;
            }
        }

        public List<Curve> EdgesAllAsCurves
        {
            get
            {
                // Converted anew on each read. Only the edge list is cached, not the curves.
                return EdgeUtils.GetEdgesAsCurves(EdgesAll);
            }
        }
        #endregion

        #region Joint faces
        public List<JoinedFacesInfo> JoinedFaces { get => _joinedFaces; set => _joinedFaces = value; }
        #endregion

        /// <summary>
        /// Edges of this face that match no recorded joint edge. Each edge curve is compared with
        /// every JoinedFaces entry's JointEdge curve in either direction at 0.0001.
        /// </summary>
        public List<Edge> NotConnectedEdges
        {
            get
            {
                try
                {
                    // With no joined faces recorded the result is an empty list, not the full edge
                    // set. An empty result therefore cannot tell "no joins known" apart from
                    // "every edge joined".
                    if (!JoinedFaces.IsNullOrEmptyIList())
                    {
                        var edges = EdgesAll.FindAll(x =>
                        {
                            return !JoinedFaces.Any(jf => x.AsCurve().AreEqualInAnyDirection(jf.JointEdge.AsCurve(), 0.0001));
                        });

                        // An empty match also falls through to the shared empty return, and so
                        // does any exception thrown while comparing curves.
                        if (!edges.IsNullOrEmptyIList())
                            return edges;
                    }
                }
                catch
                {

                }

                return new List<Edge>();
            }
        }

        public List<Curve> NotConnectedEdgesAsCurves
        {
            get
            {
                return EdgeUtils.GetEdgesAsCurves(NotConnectedEdges);
            }
        }

        #region Unique Identification
        /// <summary>
        /// Assigned once per instance from a fresh Guid. It is the only input to Equals and
        /// GetHashCode, and the helpers use it to skip a face when comparing it against its own
        /// list.
        /// </summary>
        public string GUID { get; } = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Starts as an empty list, so JoinedFaces is not null unless a caller assigns null through
        /// the setter.
        /// </summary>
        private List<JoinedFacesInfo> _joinedFaces = new();

        #endregion

        public static List<FaceInfo> GetFacesAll(Element e, Transform transforGeometryElement = null, ViewDetailLevel viewDetailLevel = ViewDetailLevel.Fine)
        {
            // Convenience overload that discards the symbol transform and always reads instance
            // geometry.
            var symbolTransform = Transform.Identity;
            return GetFacesAll(e, out symbolTransform, true, transforGeometryElement, viewDetailLevel);
        }

        /// <summary>
        /// property usefull to handle Solid + Instance GeometryObjects together for additional analysis
        /// </summary>
        /// <returns></returns>
        public static List<FaceInfo> GetFacesAll(Element e, out Transform symbolGeometryTransform, bool useGeometryInstance = true, Transform transforGeometryElement = null, ViewDetailLevel viewDetailLevel = ViewDetailLevel.Fine)
        {
            // Stays identity unless symbol geometry is requested and one of the geometry instances
            // yields a solid with faces. With several instances the last such instance wins.
            symbolGeometryTransform = Transform.Identity;
            List<FaceInfo> fis = new();

            // The extension call is given the chosen detail level, and the result is null-checked
            // before use, so an element without geometry yields an empty list.
            GeometryElement geomElement = e.GetGeometryElement(null, true, false, viewDetailLevel);

            if (geomElement != null)
            {
                // The optional transform is applied to the whole geometry element before
                // iteration, so every collected face is already expressed in the transformed
                // space.
                if (transforGeometryElement != null)
                    geomElement = geomElement.GetTransformed(transforGeometryElement);

                foreach (GeometryObject geomObj in geomElement)
                {

                    #region Get Solid
                    // Top-level solids contribute their faces directly with no T. Their FaceInfo
                    // objects get F, E and S only, so no stable string is stored.
                    if (geomObj != null && geomObj is Solid)
                    {
                        Solid s = geomObj as Solid;

                        if (s != null && s.Faces != null)
                        {
                            var fi = s.Faces.ForwardIterator();

                            while (fi.MoveNext())
                            {
                                if (fi.Current != null && fi.Current is Face)
                                {
                                    Face f = fi.Current as Face;

                                    if (f != null)
                                    {
                                        fis.Add(new FaceInfo()
                                        {
                                            F = f,
                                            E = e,
                                            S = s
                                        });
                                    }
                                }
                            }
                        }

                    }
                    #endregion

                    // Nested geometry instances are unpacked one level deep. Solids inside are
                    // added, and other objects inside the instance, including further instances,
                    // are ignored.
                    if (geomObj != null && geomObj is GeometryInstance)
                    {
                        GeometryElement instanceGeometryElement = null;

                        // for cutted elements with void extrusions valid only symbol geometry (geometry instance transformation)
                        if (useGeometryInstance)
                            instanceGeometryElement = geomObj.GetInstanceGeometryElementFromGeometryInstance();
                        else
                        {
                            var symbolTransform = Transform.Identity;
                            instanceGeometryElement = geomObj.GetSymbolGeometryElementFromGeometryInstance(ref symbolTransform);
                            if (instanceGeometryElement != null)
                            {
                                // The symbol transform is only reported when the symbol geometry
                                // actually holds a solid with a face collection. For an instance
                                // with only curves or empty solids, the out value stays as it was.
                                if (instanceGeometryElement.Any(x => x is Solid && (x as Solid).Faces != null))
                                    symbolGeometryTransform = symbolTransform;
                            }
                        }

                        if (instanceGeometryElement != null)
                        {
                            #region Symbols
                            foreach (GeometryObject symbolGeomObj in instanceGeometryElement)
                            {
                                #region Get Solid
                                if (symbolGeomObj != null && symbolGeomObj is Solid)
                                {
                                    Solid s = symbolGeomObj as Solid;

                                    if (s != null && s.Faces != null)
                                    {
                                        var fi = s.Faces.ForwardIterator();

                                        while (fi.MoveNext())
                                        {
                                            if (fi.Current != null && fi.Current is Face)
                                            {
                                                Face f = fi.Current as Face;

                                                if (f != null)
                                                {
                                                    // T is set to the instance transform in both
                                                    // branches, including the instance-geometry branch,
                                                    // so code must know which branch was used before
                                                    // applying T to these faces.
                                                    fis.Add(new FaceInfo()
                                                    {
                                                        F = f,
                                                        E = e,
                                                        S = s,
                                                        T = (geomObj as GeometryInstance).Transform
                                                    });
                                                }
                                            }
                                        }
                                    }

                                }
                                #endregion
                            }
                            #endregion
                        }
                    }
                }
            }

            return fis;
        }

        /// <summary>
        /// Flattens the faces of the given solids into wrappers with F and S only. A null or empty
        /// list and null solids are skipped, giving an empty result rather than an exception.
        /// </summary>
        public static List<FaceInfo> GetFacesAll(List<Solid> solids)
        {
            List<FaceInfo> fis = new();

            if (!solids.IsNullOrEmptyIList())
            {
                foreach (Solid s in solids)
                {
                    if (s != null && s.Faces != null)
                    {
                        var fi = s.Faces.ForwardIterator();

                        while (fi.MoveNext())
                        {
                            if (fi.Current != null && fi.Current is Face)
                            {
                                Face f = fi.Current as Face;

                                if (f != null)
                                {
                                    fis.Add(new FaceInfo()
                                    {
                                        F = f,
                                        S = s
                                    });
                                }
                            }
                        }
                    }

                }
            }

            return fis;
        }

        /// <summary>
        /// Keeps faces whose normal is parallel or antiparallel to the search direction. For
        /// example, with direction (1,0,0) and t a 90° rotation about Z, t.Inverse maps the
        /// direction to (0,-1,0), so faces with normals (0,-1,0) or (0,1,0) are kept.
        /// </summary>
        public static List<FaceInfo> FindFacesByDirectionAndNegate(XYZ searchDirection, Transform t, List<FaceInfo> allFaces)
        {
            List<FaceInfo> foundFaces = new();

            try
            {
                // The search direction is moved into the local coordinates of t before comparison,
                // and t is also handed to GetNormal for each face. Passing null skips both.
                if (t != null)
                    searchDirection = t.Inverse.OfVector(searchDirection);

                var searchDirectionNegate = searchDirection.Negate();
                // Any exception, for example a face with a null F, leaves the result as the empty
                // list created above.
                foundFaces = allFaces.FindAll(x => x.F.GetNormal(t, false).IsAlmostEqualTo(searchDirection) || x.F.GetNormal(t, false).IsAlmostEqualTo(searchDirectionNegate));
            }
            catch
            {
            }

            return foundFaces;
        }

        /// <summary>
        /// Same as FindFacesByDirectionAndNegate but one-sided: an antiparallel normal does not
        /// match. The parameter itself is left untouched by working on a local copy.
        /// </summary>
        public static List<FaceInfo> FindFacesByDirection(XYZ searchDirection, Transform t, List<FaceInfo> allFaces)
        {
            List<FaceInfo> foundFaces = new();

            try
            {
                var localSearchDirection = searchDirection;
                if (t != null)
                    localSearchDirection = t.Inverse.OfVector(localSearchDirection);

                foundFaces = allFaces.FindAll(x => x.F.GetNormal(t, false).IsAlmostEqualTo(localSearchDirection));
            }
            catch
            {
            }

            return foundFaces;
        }

        /// <summary>
        /// Sorts faces by where their centres project onto the line through startPoint along
        /// direction, measured from a point 1,000,000 units ahead. Example: start (0,0,0),
        /// direction (1,0,0), centres at x=2 and x=5 give distances 999998 and 999995, so the x=5
        /// face comes first and faces run against the direction.
        /// </summary>
        public static List<FaceInfo> OrderFacesByDirectionByFaceCenter(List<FaceInfo> faces, XYZ startPoint, XYZ direction, Transform t = null)
        {
            try
            {
                var directionLine = LineUtils.NewLineUnbound(startPoint, direction);

                // The ordering holds only while every projected centre lies before this far point.
                // A centre beyond it would sort by its distance past the point, and a non-unit
                // direction scales the offset.
                var referencePoint = startPoint + direction * 1000000;

                // With t given, centres are moved by t before projection so they are compared in
                // the same space as startPoint and direction.
                if (t == null)
                    faces = faces.OrderBy(x => ProjectionUtils.GetPointProjected(directionLine, x.F.GetFaceCenter(null)).DistanceTo(referencePoint)).ToList();
                else
                    faces = faces.OrderBy(x => ProjectionUtils.GetPointProjected(directionLine, t.OfPoint(x.F.GetFaceCenter(null))).DistanceTo(referencePoint)).ToList();
            }
            catch
            {
            }

            // If sorting throws, ToList never completes, so the original list is returned
            // unchanged.
            return faces;
        }

        /// <summary>
        /// Mirror of OrderFacesByDirectionByFaceCenter with the far point placed 1,000,000 units
        /// behind startPoint, so faces come out in the direction's own order. With the same x=2 and
        /// x=5 example, distances are 1000002 and 1000005 and the x=2 face comes first.
        /// </summary>
        public static List<FaceInfo> OrderFacesByDirectionByFaceCenterCorrect(List<FaceInfo> faces, XYZ startPoint, XYZ direction, Transform t = null)
        {
            try
            {
                var directionLine = LineUtils.NewLineUnbound(startPoint, direction);

                var referencePoint = startPoint + direction.Negate() * 1000000;

                if (t == null)
                    faces = faces.OrderBy(x => ProjectionUtils.GetPointProjected(directionLine, x.F.GetFaceCenter(null)).DistanceTo(referencePoint)).ToList();
                else
                    faces = faces.OrderBy(x => ProjectionUtils.GetPointProjected(directionLine, t.OfPoint(x.F.GetFaceCenter(null))).DistanceTo(referencePoint)).ToList();
            }
            catch
            {
            }

            return faces;
        }

        /// <summary>
        /// Returns the first face in list order, other than the one with excludeGuid, that owns an
        /// edge equal to e through EdgeUtils.IsEqual. It returns null if there is none or an
        /// exception occurs.
        /// </summary>
        public static FaceInfo FindConnectedFaceInfo(Edge e, string excludeGuid, List<FaceInfo> allFaces)
        {
            FaceInfo fi = null;
            try
            {
                fi = allFaces.Where(x => x.GUID != excludeGuid && x.EdgesAll.Any(xe => EdgeUtils.IsEqual(xe, e)))
                             .FirstOrDefault();
            }
            catch
            {
            }

            return fi;
        }

        /// <summary>
        /// Looks up one owning face per edge with FindFaceByEdge. Edges with no owner are skipped,
        /// and a face owning several of the edges appears once per edge, so the result can hold
        /// duplicates.
        /// </summary>
        public static List<FaceInfo> FindFacesByEdges(List<Edge> edges, List<FaceInfo> allFaces)
        {
            List<FaceInfo> facesInfo = new();

            try
            {
                // An exception part-way stops the loop and returns the faces collected so far.
                foreach (Edge e in edges)
                {
                    FaceInfo foundFaceInfo = FaceInfo.FindFaceByEdge(allFaces, e);

                    if (foundFaceInfo != null)
                    {
                        facesInfo.Add(foundFaceInfo);
                    }
                }
            }
            catch
            {
            }

            return facesInfo;
        }

        /// <summary>
        /// Returns the first face in list order that owns the edge. When the same edge is shared by
        /// two faces in the list, only the earlier one is found.
        /// </summary>
        public static FaceInfo FindFaceByEdge(List<FaceInfo> allFaces, Edge e)
        {
            try
            {
                return allFaces.Find(x => x.EdgesAll.Any(xe => EdgeUtils.IsEqual(xe, e)));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns the first face that owns any of the edges. The face order of the list decides
        /// the winner, not the order of the edges.
        /// </summary>
        public static FaceInfo FindFaceByAnyEdge(List<FaceInfo> allFaces, List<Edge> edges)
        {
            try
            {
                return allFaces.Find(x => edges.Any(edge => x.EdgesAll.Any(xe => EdgeUtils.IsEqual(xe, edge))));
            }
            catch
            {
            }

            return null;

        }

        /// <summary>
        /// Curve-based variant of FindFaceByEdge that tolerates reversed direction at 0.0001. It
        /// also works for a curve that never came from a Revit Edge.
        /// </summary>
        public static FaceInfo FindFaceByEdgeCurve(List<FaceInfo> allFaces, Curve e)
        {
            try
            {
                return allFaces.Find(x => x.EdgesAll.Any(xe => xe.AsCurve().AreEqualInAnyDirection(e, 0.0001)));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Two checks in turn. The stable representation strings must match, using the live
        /// reference when present and the stored string otherwise. Failing that, the faces must
        /// share both normal and untransformed origin.
        /// </summary>
        public bool IsEqualTo(FaceInfo x, Document doc)
        {
            try
            {
                if (F != null && x.F != null)
                {
                    var xRepString = (x.F.Reference != null) ? x.F.Reference.ConvertToStableRepresentation(doc) : x.StableRepresentationGuid;
                    var repString = (F.Reference != null) ? F.Reference.ConvertToStableRepresentation(doc) : StableRepresentationGuid;
                    // A null string on this side never counts as a match, so two faces without any
                    // reference string always fall through to the geometric test.
                    if (repString != null && repString == xRepString)
                        return true;
                    else
                    {
                        // The geometric test treats any two coplanar faces with the same
                        // untransformed origin as equal, even when their boundaries differ.
                        if (F.GetNormal().IsAlmostEqualTo(x.F.GetNormal()) &&
                             F.GetNotTransformedOrigin().IsAlmostEqualTo(x.F.GetNotTransformedOrigin()))
                            return true;
                    }

                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        public bool IsEqualTo(Face f, Document doc)
        {
            try
            {
                // Both references must be live. A null reference on either face throws inside
                // ConvertToStableRepresentation and ends as false through the catch.
                if (F != null && f != null && F.Reference.ConvertToStableRepresentation(doc) == f.Reference.ConvertToStableRepresentation(doc))
                    return true;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Exact edge match in either direction at 0.0001. An edge that only overlaps the curve
        /// partially is not found; IsOnAnyEdgeCurve covers that case.
        /// </summary>
        public bool ContainsEdgeCurve(Curve e)
        {
            try
            {
                return EdgesAll.Any(xe => xe.AsCurve().AreEqualInAnyDirection(e, 0.0001));
            }
            catch
            {
            }

            return false;
        }

        public bool IsOnAnyEdgeCurve(Curve e)
        {
            try
            {
                // Containment in either direction at the looser 0.001, so a short curve lying on a
                // longer edge matches, and so does a long curve covering a shorter edge.
                return EdgesAll.Any(xe => CurveUtils.IsOnCurve(xe.AsCurve(), e, 0.001) || CurveUtils.IsOnCurve(e, xe.AsCurve(), 0.001));
            }
            catch
            {
            }

            return false;
        }

        public Curve FindEdgeCurve(Curve e)
        {
            try
            {
                // Combines the exact and containment tests. The returned curve is this face's own
                // edge, which can be longer or shorter than e.
                var edge = EdgesAll.Find(xe => xe.AsCurve().AreEqualInAnyDirection(e, 0.0001) || CurveUtils.IsOnCurve(xe.AsCurve(), e, 0.001) || CurveUtils.IsOnCurve(e, xe.AsCurve(), 0.001));

                if (edge != null)
                    return edge.AsCurve();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Reads the backing list directly, so a JoinedFaces setter call that assigned null makes
        /// this throw and return null.
        /// </summary>
        public FaceInfo FindJoindedFaceByEdgeCurve(Curve c)
        {
            try
            {
                return _joinedFaces.Where(x => x.JointEdge.AsCurve().AreEqualInAnyDirection(c, 0.0001))
                                   .Select(x => x.JoinedFace).FirstOrDefault();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// True when at least one edge of faceInfo equals an edge of any listed face. A list that
        /// contains faceInfo itself always yields true when it has edges, because nothing is
        /// excluded by GUID here.
        /// </summary>
        public static bool IsConnectedToFaces(FaceInfo faceInfo, List<FaceInfo> faces)
        {
            try
            {
                return faceInfo.EdgesAll.Any(x => faces.Any(fi => fi.EdgesAll.Any(fie => EdgeUtils.IsEqual(x, fie))));
            }
            catch
            {
            }

            return false;
        }

        public static bool IsConnectedToFace(FaceInfo faceMain, FaceInfo face)
        {
            try
            {
                // The GUID check keeps a face from being reported as connected to itself, which
                // the ref overload would otherwise do because every edge equals itself.
                if (faceMain.GUID != face.GUID)
                {
                    Edge connectionEdge = null;
                    return IsConnectedToFace(faceMain, face, ref connectionEdge);
                }
            }
            catch
            {
            }

            return false;
        }

        // wall can have connected another wall perpendicullary and part of face admit edge of such wall

        public static bool IsConnectedToFaceAtleastByOnePoint(FaceInfo faceMain, FaceInfo face)
        {
            try
            {
                List<XYZ> facePoints = FaceUtils.GetPointsOfFaceEadges(faceMain.F);
                List<XYZ> points = FaceUtils.GetPointsOfFaceEadges(face.F);

                return facePoints.Any(x => points.Any(fie => x.IsTwoPointsEqualByDoubleComparison(fie, 0.0001)));
            }
            catch
            {
            }

            return false;
        }

        //condition when one edge lies partially on another edge of connected face cant be catched here
        public static bool IsConnectedToFace(FaceInfo faceMain, FaceInfo face, ref Edge connectionEdge)
        {
            try
            {
                // The first edge of faceMain, in its own edge order, that equals some edge of
                // face. The ref argument is overwritten on every call, with null when nothing
                // matches or on exception.
                connectionEdge = faceMain.EdgesAll.Find(x => face.EdgesAll.Find(fie => EdgeUtils.IsEqual(x, fie)) != null);

                return connectionEdge != null;
            }
            catch
            {
            }

            return false;
        }

        public static FaceInfo FindConnectedFace(FaceInfo face, List<FaceInfo> faces)
        {
            try
            {
                // The GUID guard in the two-argument IsConnectedToFace means face itself is never
                // returned, even when it is in the list.
                return faces.Find(f => IsConnectedToFace(f, face));
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Same search as the ref overload of IsConnectedToFace, returning the edge object that
        /// belongs to faceMain, or null.
        /// </summary>
        public static Edge GetConnectionEdge(FaceInfo faceMain, FaceInfo face)
        {
            try
            {
                return faceMain.EdgesAll.Find(x => face.EdgesAll.Find(fie => EdgeUtils.IsEqual(x, fie)) != null);
            }
            catch
            {

            }

            return null;
        }

        public bool RefreshFaceByStableRepresentation()
        {
            try
            {
                // Needs both a stored stable string and an element, since parsing happens against
                // E.Document.
                if (!string.IsNullOrEmpty(_stableRepresentationGuid) && E != null)
                {
                    var r = Reference.ParseFromStableRepresentation(E.Document, _stableRepresentationGuid);

                    // When parsing yields a reference it replaces the stored one and F is re-read
                    // from the element. The cached _edgesAll and any assigned _n are not reset, so
                    // they still describe the earlier face object.
                    if (r != null)
                    {
                        _r = r;
                        F = r.GetFaceFromReference(E);
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        public override string ToString()
        {
            // The null-conditional operators keep this usable in debug output when F is unset.
            // EdgesAll still throws in that case because its getter calls F.GetEdges.
            return $"{GUID}, Area = {F?.Area ?? 0}, Edges Count = {EdgesAll?.Count ?? 0}";
        }


        public override bool Equals(object obj)
        {
            // Non-FaceInfo objects become null and compare unequal through the null-conditional
            // GUID read.
            return Equals(obj as FaceInfo);
        }
        public bool Equals(FaceInfo other)
        {
            // Identity only: two wrappers around the same Face with different GUIDs are unequal,
            // which matters for List.Contains, Distinct and dictionary keys.
            return GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }

        /// <summary>
        /// Walls are left untouched. For other elements the faces list is replaced with those whose
        /// face material, from Document.GetFaceMaterial, is one of the element's materials, as long
        /// as GetMaterials returns any.
        /// </summary>
        public void FilterOutByMaterial(Element element, ref List<FaceInfo> faces)
        {
            if (!(element is Wall))
            {
                List<FaceInfo> fInfos = new();
                var matDictionary = new Dictionary<long, Material>();
                List<Material> mats = element.GetMaterials();

                // An element with no materials leaves the list unchanged. Otherwise, faces whose
                // material is null or whose lookup throws are dropped from the result.
                if (!mats.IsNullOrEmptyIList())
                {
                    foreach (FaceInfo fInfo in faces)
                    {
                        try
                        {
                            Material mat = element.Document.GetFaceMaterial(fInfo.F as Face);

                            if (mat != null)
                            {
                                if (!matDictionary.ContainsKey(mat.Id.IntOrLong()))
                                    matDictionary.Add(mat.Id.IntOrLong(), mat);

                                if (mats.Count > 0)
                                {
                                    // Membership is by element id, so two materials count as the
                                    // same when their ids match.
                                    if (mats.Any(x => x.Id == mat.Id))
                                        fInfos.Add(fInfo);
                                }
                                else
                                    fInfos.Add(fInfo);
                            }
                        }
                        catch
                        {

                        }
                    }

                    faces = fInfos;
                }
            }
        }

        /// <summary>
        /// Keeps edges whose whole curve lies on p, as decided by IsCurveOnPlaneEntirely. Partially
        /// coplanar edges are excluded.
        /// </summary>
        public List<Edge> ExtractEagesOnPlane(Plane p)
        {
            return EdgesAll.FindAll(e => p.IsCurveOnPlaneEntirely(e.AsCurve()));
        }

        /// <summary>
        /// Works from the distinct edge end points of the face. The points FindPoint picks for +Z
        /// and −Z set two horizontal planes, and plane p is cut by each of them to get two lines in
        /// p.
        /// </summary>
        public static void DefineSlopeAndRightDirectionVectorsByFacePlaneAndBasisZ(FaceInfo fI, Plane p, out XYZ slopeVector, out XYZ rightDir)
        {
            rightDir = null;
            slopeVector = null;

            var facePointsAsIs = fI.EdgesAll.GetPoints().GetDistinctPoints().ToList();

            var upperPoint = facePointsAsIs.FindPoint(XYZ.BasisZ);
            var lowerPoint = facePointsAsIs.FindPoint(XYZ.BasisZ.Negate());

            Plane upperPlane = PlaneUtils.NewPlane(XYZ.BasisZ, upperPoint);
            Plane lowerPlane = PlaneUtils.NewPlane(XYZ.BasisZ, lowerPoint);

            // Note the pairing: lowerLine comes from the plane through upperPoint, and upperLine
            // from the plane through lowerPoint. The slope vector below therefore runs from
            // upperPoint to its foot on the line at the lower level.
            var lowerLine = IntersectionUtils.PlanePlaneIntersection(p, upperPlane);
            var upperLine = IntersectionUtils.PlanePlaneIntersection(p, lowerPlane);

            // When either intersection comes back null, for example when p is itself horizontal
            // and parallel to both planes, both outputs stay null.
            if (lowerLine != null && upperLine != null)
            {
                slopeVector = VectorUtils.GetVector(upperPoint, ProjectionUtils.GetPointProjected(upperLine, upperPoint));

                var facePointsProjected = new List<XYZ>();
                //project all points to lower/left curve
                facePointsAsIs.ForEach(x => { facePointsProjected.Add(ProjectionUtils.GetPointProjected(lowerLine, x)); });

                facePointsProjected = facePointsProjected.SortPointsInDirection(lowerLine.Direction);

                // The line spans from the first to the last point after sorting along
                // lowerLine.Direction. Its direction is then passed to
                // GetVectorOfCurveByToPositiveDirection, which decides the final sign of rightDir.
                Line orderedByDirectionLine = LineUtils.NewLineBound(facePointsProjected.FirstOrDefault(), facePointsProjected.LastOrDefault());

                rightDir = VectorUtils.GetVectorOfCurveByToPositiveDirection(orderedByDirectionLine);
            }
        }

        /// <summary>
        /// Same extent technique as the slope variant, but only one cut is made: p is intersected
        /// with the plane normal to slopeDirection through the face point FindPoint picks for that
        /// direction.
        /// </summary>
        public static void DefineRightDirectionVectorByFacePlaneAndSlopeDirection(FaceInfo fI, Plane p, XYZ slopeDirection, out XYZ rightDir)
        {
            rightDir = null;

            var facePointsAsIs = fI.EdgesAll.GetPoints().GetDistinctPoints().ToList();

            var slopePoint = facePointsAsIs.FindPoint(slopeDirection);

            Plane slopePlane = PlaneUtils.NewPlane(slopeDirection, slopePoint);

            var lowerLine = IntersectionUtils.PlanePlaneIntersection(p, slopePlane);

            // A null intersection, for example when p is perpendicular to slopeDirection so the
            // two planes are parallel, leaves rightDir null.
            if (lowerLine != null)
            {
                var facePointsProjected = new List<XYZ>();
                //project all points to lower/left curve
                facePointsAsIs.ForEach(x => { facePointsProjected.Add(ProjectionUtils.GetPointProjected(lowerLine, x)); });

                facePointsProjected = facePointsProjected.SortPointsInDirection(lowerLine.Direction);

                Line orderedByDirectionLine = LineUtils.NewLineBound(facePointsProjected.FirstOrDefault(), facePointsProjected.LastOrDefault());

                rightDir = VectorUtils.GetVectorOfCurveByToPositiveDirection(orderedByDirectionLine);
            }
        }

        /// <summary>
        /// Succeeds when the edges mainFace shares with the other faces are non-empty and form a
        /// closed loop according to CheckIfLoopIsClosed. loopEdges is written only on success and
        /// keeps its earlier value otherwise.
        /// </summary>
        public static bool IsClosedLoopOnMainFace(FaceInfo mainFace, List<FaceInfo> faces, ref List<Edge> loopEdges)
        {
            try
            {
                if (mainFace != null)
                {
                    var edges = ExtractEagesOnFace(mainFace, faces);

                    if (!edges.IsNullOrEmptyIList() && edges.CheckIfLoopIsClosed())
                    {
                        loopEdges = edges;
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Same test without returning the loop edges.
        /// </summary>
        public static bool IsClosedLoopOnMainFace(FaceInfo mainFace, List<FaceInfo> faces)
        {
            try
            {
                var edges = ExtractEagesOnFace(mainFace, faces);

                if (!edges.IsNullOrEmptyIList() && edges.CheckIfLoopIsClosed())
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Collects mainFace edges that also belong to any listed face, without duplicates under
        /// EdgeUtils.IsEqual. If mainFace itself is in the list, all its edges are collected. There
        /// is no exception handling, so a face with a null F throws to the caller.
        /// </summary>
        public static List<Edge> ExtractEagesOnFace(FaceInfo mainFace, List<FaceInfo> faces)
        {
            List<Edge> edgesOnLoop = new();

            foreach (FaceInfo f in faces)
            {
                // The stored edge objects come from f, not mainFace, so their curve direction
                // follows the neighbouring face.
                var edgesCommon = f.EdgesAll.FindAll(e => mainFace.EdgesAll.Any(me => EdgeUtils.IsEqual(e, me)));

                if (!edgesCommon.IsNullOrEmptyIList())
                {
                    // need just one instance from 2 connected faces
                    foreach (Edge e in edgesCommon)
                    {
                        if (!edgesOnLoop.Any(x => EdgeUtils.IsEqual(x, e)))
                            edgesOnLoop.Add(e);
                    }
                }
            }

            return edgesOnLoop;
        }

        /// <summary>
        /// Produces one bounded line per face: each edge curve of the face is projected onto
        /// mainFace's infinite plane P, and the two most distant end points of the projections span
        /// the line. A face whose projection or point search throws is skipped.
        /// </summary>
        public static List<Curve> ExtractCurvesOnFacePlane(FaceInfo mainFace, List<FaceInfo> faces)
        {
            List<Curve> edgeCurvesProjected = new();

            foreach (FaceInfo f in faces)
            {
                try
                {
                    List<Curve> edgesProjected = new();

                    foreach (Curve e in f.EdgesAllAsCurves)
                    {
                        var ep = mainFace.P.Project(e);

                        if (ep != null)
                            edgesProjected.Add(ep as Curve);
                    }

                    // Indexing points[0] and points[1] assumes GetMostDistantTwoPoints returns two
                    // points. Anything else throws and drops just this face.
                    var points = edgesProjected.EndPoints().GetMostDistantTwoPoints();
                    edgeCurvesProjected.Add(LineUtils.NewLineBound(points[0], points[1]));
                }
                catch
                {

                }
            }

            return edgeCurvesProjected;
        }


        /// <summary>
        /// Requires every pair of distinct listed faces that share an edge to have normals at π/2
        /// via GetRealAngle. For example, normals (1,0,0) and (0,1,0) pass, while (1,0,0) and a 45°
        /// normal fail. Faces connected to nothing do not affect the result.
        /// </summary>
        public static bool CheckIfConnectedFacesArePerpendicular(List<FaceInfo> cutFaces)
        {
            // A null or empty list gives false, while a list of mutually unconnected faces gives
            // true.
            if (!cutFaces.IsNullOrEmptyIList())
            {
                foreach (FaceInfo fI in cutFaces)
                {
                    foreach (FaceInfo connectedFI in cutFaces)
                    {
                        if (fI.GUID != connectedFI.GUID)
                        {
                            if (IsConnectedToFace(fI, connectedFI) && !DoubleUtilities.IsDoublesEqual(AngleUtils.GetRealAngle(fI.N, connectedFI.N), Math.PI / 2))
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks along the connection curve in its positive direction and asks on which side,
        /// judged with Z as the up axis, the tip of each face normal placed at the start point
        /// lies. The face whose normal points left becomes leftFace.
        /// </summary>
        public static void DefineLeftRightFaceByConnectionCurvesPositiveDirection(FaceInfo faceI, FaceInfo connectedFI, Curve c, ref FaceInfo leftFace, ref FaceInfo rightFace)
        {
            //by curve we define 1st and 2nd point
            var startPoint = CurveUtils.GetEndPoint(c, 0);
            var endPoint = CurveUtils.GetEndPoint(c, 1);
            //positive direction
            var direction = VectorUtils.GetVectorOfCurveByToPositiveDirection(c);

            // If the curve's own direction is opposite to its positive direction, start and end
            // are swapped, so startPoint is where the positive walk begins.
            if (!VectorUtils.GetVectorOfCurve(c).IsAlmostEqualTo(direction))
            {
                var tmpPoint = startPoint;
                startPoint = endPoint;
                endPoint = tmpPoint;
            }

            //1st face
            var n1 = faceI.N;
            var cp1 = faceI.F.GetNotTransformedOrigin();

            //find where is right of 2nd normal when we are walking along curve
            TriState firstNormalSide = VectorUtils.isOnTheLeft(null, startPoint, direction, new XYZ(0, 0, 1), startPoint + n1);


            //2nd face
            var n2 = connectedFI.N;
            var cp2 = connectedFI.F.GetNotTransformedOrigin();

            //find where is right of 2nd normal when we are walking along curve
            TriState secondNormalSide = VectorUtils.isOnTheLeft(null, startPoint, direction, new XYZ(0, 0, 1), startPoint + n2);


            // Only the two clear cases, one normal left and the other right, assign the outputs.
            // Both on the same side, or either collinear, leaves leftFace and rightFace as the
            // caller passed them.
            if (firstNormalSide == TriState.True && secondNormalSide == TriState.False)
            {
                leftFace = faceI;
                rightFace = connectedFI;
            }
            else
            {
                if (firstNormalSide == TriState.False && secondNormalSide == TriState.True)
                {
                    leftFace = connectedFI;
                    rightFace = faceI;
                }
            }
        }

        #region Get planar face info instances
        /// <summary>
        /// Builds wrappers through the reference constructor for each layer face reference of the
        /// host object that resolves to a PlanarFace, so each carries its reference and stable
        /// string. Non-planar faces are skipped.
        /// </summary>
        public static List<FaceInfo> GetPlanarFacesInfo(HostObject ho, LayerType layerType)
        {
            List<FaceInfo> finfos = null;

            try
            {
                var faceref = HostObjectUtilities.GetFaceReferences(ho, layerType);
                //extracted in order as in layers from exterior to interior 

                if (faceref != null && faceref.Count > 0)
                {
                    finfos = new List<FaceInfo>();

                    foreach (var r in faceref)
                    {
                        //to constrain the wall get geometry
                        var geomObject = ho.GetGeometryObjectFromReference(r);

                        if (geomObject is PlanarFace)
                        {
                            if (r != null)
                            {
                                finfos.Add(new FaceInfo(geomObject as Face, r, ho));
                            }
                        }
                    }
                }
            }
            catch
            {
                // A thrown exception discards everything gathered so far and returns null. No
                // references at all also yields null, so callers must check for null rather than
                // just for an empty list.
                finfos = null;
            }

            return finfos;
        }
        
        /// <summary>
        /// Like GetPlanarFacesInfo but keeps every non-null geometry object the reference resolves
        /// to. Curved faces are included, and the same null-on-nothing and null-on-exception rules
        /// apply.
        /// </summary>
        public static List<FaceInfo> GetFacesInfo(HostObject ho, LayerType layerType)
        {
            List<FaceInfo> finfos = null;

            try
            {
                var faceref = HostObjectUtilities.GetFaceReferences(ho, layerType);
                //extracted in order as in layers from exterior to interior 

                if (faceref != null && faceref.Count > 0)
                {
                    finfos = new List<FaceInfo>();

                    foreach (var r in faceref)
                    {
                        //to constrain the wall get geometry
                        var geomObject = ho.GetGeometryObjectFromReference(r);

                        if (geomObject != null)
                        {
                            if (r != null)
                            {
                                finfos.Add(new FaceInfo(geomObject as Face, r, ho));
                            }
                        }
                    }
                }
            }
            catch
            {
                finfos = null;
            }

            return finfos;
        }
        /// <summary>
        /// Concatenates the per-layer results in the order the layer types are given. Null
        /// per-layer results are skipped, so this overload returns an empty list rather than null.
        /// </summary>
        public static List<FaceInfo> GetFacesInfo(HostObject ho, params LayerType[] layerTypes)
        {
            List<FaceInfo> finfos = new();

            try
            {
                foreach (var lt in layerTypes)
                {
                    var fis = GetFacesInfo(ho, lt);

                    if (fis != null && fis.Count > 0)
                        finfos.AddRange(fis);
                }
            }
            catch
            {
            }

            return finfos;
        }

        #endregion

        /// <summary>
        /// Concatenates the edge points of every face with no de-duplication, so a corner shared by
        /// three faces appears three times. A null list throws, since there is no check or catch
        /// here.
        /// </summary>
        public static List<XYZ> CollectAllCutFacesPoints(List<FaceInfo> faces)
        {
            List<XYZ> points = new();

            foreach (FaceInfo fInfo in faces)
            {
                var pointsCutPlane = FaceUtils.GetPointsOfFaceEadges(fInfo.F);

                if (!pointsCutPlane.IsNullOrEmptyIList())
                {
                    points.AddRange(pointsCutPlane);
                }
            }

            return points;
        }

        /// <summary>
        /// For two faces sharing a straight edge, finds for each face a vector from that edge into
        /// the face, perpendicular to the edge. Both outputs are reset to null first and stay null
        /// when there is no shared edge, the edge is curved, or anything throws.
        /// </summary>
        public static void GetVectorsOnConnectedFaces(FaceInfo fi1, FaceInfo fi2, ref XYZ v1, ref XYZ v2, double shortCurveTolerance)
        {
            v1 = null;
            v2 = null;

            try
            {
                Edge connectionEdge = GetConnectionEdge(fi1, fi2);

                if (connectionEdge != null && connectionEdge.AsCurve() is Line)
                {
                    Curve ccLine = connectionEdge.AsCurve();

                    var ccMidPoint = CurveUtils.GetMiddlePointOfCurve(ccLine);
                    // Each face plane through the edge midpoint cut by the plane normal to the
                    // edge gives a line lying in that face and perpendicular to the edge. cc1 and
                    // cc2 give each face its inward candidate direction.
                    Plane ccPlane = PlaneUtils.NewPlane(VectorUtils.GetVectorOfCurveByToPositiveDirection(ccLine), ccMidPoint); // plane perpendicular to connection curve

                    Plane fi1Pl = PlaneUtils.NewPlane(fi1.N, ccMidPoint);
                    Plane fi2Pl = PlaneUtils.NewPlane(fi2.N, ccMidPoint);

                    Line cc1 = IntersectionUtils.PlanePlaneIntersection(ccPlane, fi1Pl);
                    Line cc2 = IntersectionUtils.PlanePlaneIntersection(ccPlane, fi2Pl);

                    // The edge is looked up again on each face, so each vector starts at the
                    // midpoint of that face's own matching edge curve, which may be longer than
                    // the shared edge when the match is by containment.
                    Curve eOnFi1 = fi1.FindEdgeCurve(ccLine);

                    v1 = FaceUtils.GetVectorToFaceInsideFromPointAndLine(CurveUtils.GetMiddlePointOfCurve(eOnFi1), cc1, fi1.F, shortCurveTolerance);

                    Curve eOnFi2 = fi2.FindEdgeCurve(ccLine);

                    v2 = FaceUtils.GetVectorToFaceInsideFromPointAndLine(CurveUtils.GetMiddlePointOfCurve(eOnFi2), cc2, fi2.F, shortCurveTolerance);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Computes both face vectors first, then applies the left/right swap below. This depends
        /// on the convention that fiL pairs with vL and fiR with vR on entry.
        /// </summary>
        public static void GetAndDefineLeftRightFaceAndVector(XYZ vectorBy, XYZ angleOnNormal, ref FaceInfo fiL, ref FaceInfo fiR, ref XYZ vL, ref XYZ vR, double shortCurveTolerance)
        {
            GetVectorsOnConnectedFaces(fiL, fiR, ref vL, ref vR, shortCurveTolerance);

            GetAndDefineLeftRightFaceAndVector(vectorBy, angleOnNormal, ref fiL, ref fiR, ref vL, ref vR);
        }

        public static void GetAndDefineLeftRightFaceAndVector(XYZ vectorBy, XYZ angleOnNormal, ref FaceInfo fiL, ref FaceInfo fiR, ref XYZ vL, ref XYZ vR)
        {
            //redefine left/right by direction if guided
            if (vL != null && vR != null && !VectorUtils.isOnTheLeftByCrossProduct(vL, vectorBy, angleOnNormal))
            {
                //TFalse = point lies on right of curve
                //by crossproduct  4Left-CCW=Rotate to left, 4Right-CW=Right, 0-lay on the same line

                var vLTmp = vL;
                vL = vR;
                vR = vLTmp;

                var fiTmp = fiL;
                fiL = fiR;
                fiR = fiTmp;
            }
        }

        /// <summary>
        /// Returns the first intersection point found on the first face, in list order, that the
        /// curve hits. Later faces are not examined once a hit is found.
        /// </summary>
        public static XYZ FindIntersection(Curve c, List<FaceInfo> faces)
        {
            try
            {
                foreach (FaceInfo fi in faces)
                {
                    var ips = IntersectionUtils.FindIntersectionMethod(c, fi.F);

                    if (ips?.Count > 0)
                        return ips.FirstOrDefault();
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Pairs each face with its intersection points and omits faces with none. The per-face
        /// call has no catch of its own, so an exception there ends the loop and returns the pairs
        /// gathered so far.
        /// </summary>
        public static List<Tuple<FaceInfo, List<XYZ>>> FindIntersections(Curve c, List<FaceInfo> faces, bool createBoundingFacesForPlanarFaces = false)
        {
            List<Tuple<FaceInfo, List<XYZ>>> intersectionPoints = new();

            try
            {
                int i = 0;
                foreach (FaceInfo fi in faces)
                {
                    var ips = FindIntersections(c, fi, createBoundingFacesForPlanarFaces);

                    if (!ips.IsNullOrEmptyIList())
                    {
                        intersectionPoints.Add(Tuple.Create(fi, ips));
                    }

                    i++;
                }
            }
            catch
            {
            }

            return intersectionPoints;
        }

        public static List<XYZ> FindIntersections(Curve c, FaceInfo fi, bool createBoundingFaceForPlanarFace)
        {
            var ips = IntersectionUtils.FindIntersectionMethod(c, fi.F);
            //Wall Inserts and other small modifiers have planar face -> intersection is null,
            //example: Window Container
            // we should create infinite plane geometry face outlined by 2 cursors at least
            if (ips.IsNullOrEmptyIList() && fi.F as PlanarFace != null && createBoundingFaceForPlanarFace)
            {
                var boundingFace = (fi.F as PlanarFace).GetBoundingPlanarFaceByFacePlaneVectors();

                if (boundingFace != null)
                    ips = IntersectionUtils.FindIntersectionMethod(c, boundingFace);
            }

            return ips;
        }

        /// <summary>
        /// Intersects the curve with each face's infinite plane P rather than the bounded face, so
        /// every plane crossing is reported. The projection flag is passed straight to
        /// CurvePlaneIntersection.
        /// </summary>
        public static List<Tuple<FaceInfo, List<XYZ>>> FindIntersectionsByFacePlanes(Curve c, List<FaceInfo> faces, bool projection = true)
        {
            List<Tuple<FaceInfo, List<XYZ>>> intersectionPoints = new();

            try
            {
                foreach (FaceInfo fi in faces)
                {
                    XYZ ip = IntersectionUtils.CurvePlaneIntersection(c, fi.P, projection);

                    if (ip != null)
                    {
                        intersectionPoints.Add(Tuple.Create(fi, new List<XYZ>() { ip }));
                    }
                }
            }
            catch
            {
            }

            return intersectionPoints;
        }
        /// <summary>
        /// Single-face form of FindIntersectionsByFacePlanes. The result list holds at most one
        /// pair.
        /// </summary>
        public static List<Tuple<FaceInfo, List<XYZ>>> FindIntersectionsByFacePlane(Curve c, FaceInfo fI, bool projection = true)
        {
            List<Tuple<FaceInfo, List<XYZ>>> intersectionPoints = new();

            try
            {
                XYZ ip = IntersectionUtils.CurvePlaneIntersection(c, fI.P, projection);

                if (ip != null)
                {
                    intersectionPoints.Add(Tuple.Create(fI, new List<XYZ>() { ip }));
                }
            }
            catch
            {
            }

            return intersectionPoints;
        }

        /// <summary>
        /// Pairs each face with T only. TLinked is not carried over, so linked faces lose their
        /// link transform in the conversion.
        /// </summary>
        public static List<FaceAndTransfom> ConvertToFaceAndTransfoms(List<FaceInfo> faceInfos)
        {
            List<FaceAndTransfom> converted = new();
            try
            {
                if (!faceInfos.IsNullOrEmptyIList())
                {
                    faceInfos.ForEach(fi => converted.Add(new FaceAndTransfom(fi.F, fi.T)));
                }
            }
            catch (Exception)
            {
            }

            return converted;
        }

        /// <summary>
        /// Dictionary keys are the normal of the first face that opened each group. The supplied
        /// VectorsEqualityComparer decides which later normals fall into an existing group.
        /// </summary>
        public static Dictionary<XYZ, List<FaceInfo>> GroupFacesByNormals(List<FaceInfo> faces, bool compareByAnyDirecrtion)
        {
            Dictionary<XYZ, List<FaceInfo>> dirVsFIs = new(new VectorsEqualityComparer(compareByAnyDirecrtion));  //xyz comparer -> antiparallel vectors
            // A null input returns an empty dictionary rather than throwing.
            if (faces != null)
            {
                foreach (FaceInfo f in faces)
                {
                    if (!dirVsFIs.ContainsKey(f.N))
                        dirVsFIs[f.N] = new List<FaceInfo>();

                    dirVsFIs[f.N].Add(f);
                }
            }

            return dirVsFIs;
        }

        /// <summary>
        /// Each face joins the first existing group that holds any member whose normal is within
        /// 0.0001 of its own, antiparallel included when the flag is set. Because a match against
        /// any member suffices, slowly drifting normals can chain into one group.
        /// </summary>
        public static List<List<FaceInfo>> GroupFacesByNormalsList(List<FaceInfo> faces, bool compareByAnyDirecrtion)
        {
            List<List<FaceInfo>> dirVsFIs = new();  //xyz comparer -> antiparallel vectors
            if (compareByAnyDirecrtion)
            {
                foreach (FaceInfo cutFace in faces)
                {
                    //does face direction exist in dictionary keys - compare by any direction
                    if (dirVsFIs.Any(x => x.Any(f => VectorUtils.IsVectorsEqualAnySideByPointCompare(f.N, cutFace.N, 0.0001))))
                    {
                        // FindIndex repeats the predicate that Any just evaluated, so the index is
                        // valid here.
                        dirVsFIs[dirVsFIs.FindIndex(x => x.Any(f => VectorUtils.IsVectorsEqualAnySideByPointCompare(f.N, cutFace.N, 0.0001)))].Add(cutFace);
                    }
                    else
                        dirVsFIs.Add(new List<FaceInfo>() { cutFace });
                }
            }
            else
            {
                foreach (FaceInfo cutFace in faces)
                {
                    //does face direction exist in dictionary keys
                    if (dirVsFIs.Any(x => x.Any(f => f.N.ArePointsEqual(cutFace.N, 0.0001))))
                    {
                        dirVsFIs[dirVsFIs.FindIndex(x => x.Any(f => f.N.ArePointsEqual(cutFace.N, 0.0001)))].Add(cutFace);
                    }
                    else
                        dirVsFIs.Add(new List<FaceInfo>() { cutFace });
                }
            }
            return dirVsFIs;
        }

        /// <summary>
        /// Flood fill: each face not yet grouped seeds a group, and the scan adds any face
        /// connected fully or partially to any member. Example with A, B, C where A touches C and C
        /// touches B: C is added, the scan restarts, and then B is added, giving {A, C, B}.
        /// </summary>
        public static List<List<FaceInfo>> GroupByJoinedFaces(List<FaceInfo> faces)
        {
            List<List<FaceInfo>> groupedFaces = new();

            try
            {
                // wall cap problems shares 3 outer faces and 1 inner - faces edges tolerance different
                // variation of vector simillarities

                foreach (FaceInfo fi in faces)
                {
                    if (!groupedFaces.Any(g => g.Any(gf => gf.GUID == fi.GUID)))
                    {
                        List<FaceInfo> faceGroup = new() { fi };

                        // Setting i to -1 after an addition restarts the scan at index 0, so faces
                        // before the newly added one that touch it are not missed. The cost grows
                        // roughly with the cube of the face count.
                        for (int i = 0; i < faces.Count; i++)
                        {
                            FaceInfo fi1 = faces[i];

                            if (fi.GUID != fi1.GUID)
                            {
                                if (!faceGroup.Any(gf => gf.GUID == fi1.GUID))
                                {
                                    bool isConnectedToGroup = faceGroup.Any(gf => IsConnectedToFaceFullyOrPartially(gf, fi1));

                                    if (isConnectedToGroup)
                                    {
                                        faceGroup.Add(fi1);
                                        //go back to stsrt of the loop
                                        i = -1;
                                    }
                                }
                            }
                        }

                        groupedFaces.Add(faceGroup);
                    }
                }
            }
            catch
            {
            }

            return groupedFaces;
        }

        /// <summary>
        /// Guarded wrapper over the ref overload. It excludes the face itself, which would
        /// otherwise match on its own edges.
        /// </summary>
        public static bool IsConnectedToFaceFullyOrPartially(FaceInfo faceMain, FaceInfo face)
        {
            try
            {
                if (faceMain.GUID != face.GUID)
                {
                    Edge connectionEdge = null;
                    return IsConnectedToFaceFullyOrPartially(faceMain, face, ref connectionEdge);
                }
            }
            catch
            {
            }

            return false;
        }

        public static bool IsConnectedToFaceFullyOrPartially(FaceInfo faceMain, FaceInfo face, ref Edge connectionEdge)
        {
            try
            {
                // Counts a connection when edges are equal or when either edge curve lies on the
                // other at 0.001, so a short edge resting on part of a longer one also links the
                // faces.
                connectionEdge = faceMain.EdgesAll.Find(x => face.EdgesAll.Find(fie => x.AreEqual(fie) || x.AsCurve().IsOnCurve(fie.AsCurve(), 0.001) || fie.AsCurve().IsOnCurve(x.AsCurve(), 0.001)) != null);

                return connectionEdge != null;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns the joined faces that appear in the JoinedFaces of every listed face, each once
        /// by GUID. For example, three side faces all joined to the same top face T yield just T.
        /// </summary>
        public static List<FaceInfo> FindCommonFaces(List<FaceInfo> faces)
        {
            List<FaceInfo> commonFaces = new();

            try
            {
                if (!faces.IsNullOrEmptyIList())
                {
                    // wall cap problems shares 3 outer faces and 1 inner - faces edges tolerance different
                    // variation of vector simillarities
                    foreach (FaceInfo fi in faces)
                    {
                        foreach (JoinedFacesInfo jfi in fi.JoinedFaces)
                        {
                            //check if on each face - all faces are connected to each other
                            bool isJoinedToAllFaces = faces.All(f => f.JoinedFaces.Any(j => j.JoinedFace.GUID == jfi.JoinedFace.GUID));
                            bool isNewCommonFace = !commonFaces.Any(cf => cf.GUID == jfi.JoinedFace.GUID);

                            if (isJoinedToAllFaces && isNewCommonFace)
                                commonFaces.Add(jfi.JoinedFace);
                        }
                    }
                }
            }
            catch
            {
            }

            return commonFaces;
        }
        /// <summary>
        /// For every ordered pair of distinct faces, adds the edges of the first that equal an edge
        /// of the second. Each shared edge is therefore added twice, once from each side, as
        /// different Edge objects.
        /// </summary>
        public static List<Edge> FindAllConectionEdges(List<FaceInfo> faces)
        {
            try
            {
                var allConnectionEdges = new List<Edge>();
                foreach (FaceInfo fi in faces)
                {
                    foreach (FaceInfo subFi in faces)
                    {
                        // Equals compares GUIDs, so duplicate wrappers of the same face are paired
                        // with each other and contribute all of their edges.
                        if (!fi.Equals(subFi))
                        {
                            List<Edge> edgesOnLoop = fi.EdgesAll.FindAll(edge => subFi.EdgesAll.Any(e => e.AreEqual(edge)));

                            if (!edgesOnLoop.IsNullOrEmptyIList())
                            {
                                allConnectionEdges.AddRange(edgesOnLoop);
                            }
                        }
                    }
                }

                return allConnectionEdges;
            }
            catch
            {
            }

            // On exception the result is null, not the partial list.
            return null;
        }

        /// <summary>
        /// Groups cylindrical faces that are coaxial and share a radius. Faces that are not
        /// cylindrical are absent from the output entirely, and each cylindrical face lands in
        /// exactly one group.
        /// </summary>
        public static List<List<FaceInfo>> GroupCylindricalFacesByOriginAndSize(List<FaceInfo> faces)
        {
            List<List<FaceInfo>> groupedFaces = new();

            try
            {
                foreach (FaceInfo fi in faces)
                {
                    CylindricalFace mainCF = fi.F as CylindricalFace;

                    if (mainCF != null)
                    {
                        if (!groupedFaces.Any(g => g.Any(gf => gf.GUID == fi.GUID)))
                        {
                            List<FaceInfo> faceGroup = new() { fi };

                            foreach (FaceInfo fi1 in faces)
                            {
                                if (fi1.F is CylindricalFace)
                                {
                                    // Faces already placed in an earlier group are skipped, so a
                                    // face matching two seeds stays with the first.
                                    if (!groupedFaces.Any(g => g.Any(gf => gf.GUID == fi1.GUID)))
                                        if (!faceGroup.Any(gf => gf.GUID == fi1.GUID))
                                        {
                                            //is coincided
                                            if ((mainCF.CylindricalFaceAxis().IsOnCurve((fi1.F as CylindricalFace).Origin, 0.001)) &&
                                                 mainCF.CylindricalFaceRadius().IsDoubleEqual((fi1.F as CylindricalFace).CylindricalFaceRadius()))
                                            {
                                                faceGroup.Add(fi1);
                                            }
                                        }
                                }
                            }

                            groupedFaces.Add(faceGroup);
                        }
                    }
                }
            }
            catch
            {

            }

            return groupedFaces;
        }
    }
}
