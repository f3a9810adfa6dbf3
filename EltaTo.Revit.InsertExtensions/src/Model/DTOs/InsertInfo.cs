using System;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Insertion;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Model.DTOs;

/// <summary>
/// Where a point detail goes: the face it is placed on, the point on it and the line along which
/// the face was found.
/// </summary>
public class InsertInfo
{
    private const double Tolerance = 1e-6;
    private readonly Func<FaceAndTransfom> _faceProvider;

    public InsertInfo(PointDetailInsertion insertion, FaceAndTransfom insertFace, XYZ insertLocation)
        : this(insertion, insertFace, insertLocation, insertion?.FaceSearchingLine, null, null)
    {
    }

    /// <summary>
    /// faceProvider finds the face again, for when the first one can no longer take the detail.
    /// </summary>
    public InsertInfo(PointDetailInsertion insertion, FaceAndTransfom insertFace, XYZ insertLocation, Line faceSearchingLine,
        Location? locationDeterminedFromSearchDirection, Func<FaceAndTransfom> faceProvider)
    {
        Insertion = insertion;
        InsertFace = insertFace;
        InsertLocation = insertLocation;
        FaceSearchingLine = faceSearchingLine;
        LocationDeterminedFromSearchDirection = locationDeterminedFromSearchDirection;
        _faceProvider = faceProvider;
    }

    public PointDetailInsertion Insertion { get; }
    public FaceAndTransfom InsertFace { get; private set; }
    public XYZ InsertLocation { get; }
    public Line FaceSearchingLine { get; }
    public Location? LocationDeterminedFromSearchDirection { get; }

    /// <summary>
    /// Finds the face again; false when it is not found.
    /// </summary>
    public bool RefreshFace()
    {
        var face = _faceProvider?.Invoke();
        if (face?.Face == null)
        {
            return false;
        }
        InsertFace = face;
        return true;
    }

    /// <summary>
    /// A detail placed on a face that its element's transform moves, or on a face that the
    /// searching line does not meet square, does not keep the reference direction it is given and
    /// has to be turned to it afterwards.
    /// </summary>
    public bool InsertDetailReferenceDirectionIsBuged()
    {
        if (InsertFace?.Face == null || FaceSearchingLine == null)
        {
            return false;
        }
        return !IsIdentity(InsertFace.T) || UseDetailPlaneForRotate();
    }

    /// <summary>
    /// True when the face's normal is not along the searching line: the detail is then turned in
    /// its own plane, not in the plane across the searching line.
    /// </summary>
    public bool UseDetailPlaneForRotate()
    {
        var normal = InsertFace?.Face == null ? null : InsertFace.GetNormal();
        return normal != null && FaceSearchingLine != null
            && normal.Normalize().CrossProduct(FaceSearchingLine.Direction).GetLength() > Tolerance;
    }

    private static bool IsIdentity(Transform transform)
    {
        return transform == null
            || (transform.Origin.IsAlmostEqualTo(XYZ.Zero) && transform.BasisX.IsAlmostEqualTo(XYZ.BasisX)
                && transform.BasisY.IsAlmostEqualTo(XYZ.BasisY) && transform.BasisZ.IsAlmostEqualTo(XYZ.BasisZ));
    }
}
