/*
 * Shared mitering for an ordered chain of plate profile segments. EndPointToEndPointMiter walks
 * adjacent pairs and builds one cutting plane at each shared end point, giving that plane to both
 * neighbours. It then closes the chain's outer ends with planes along the frame's left-to-right
 * axis. Ends already lengthened by other elements are kept. GetSegmentsInSequence builds the
 * ordered chain from the left and right segment groups.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

public class PlatesEndPointMiterBase
{
    protected readonly TotalFrame _totalFrame;

    protected PlatesEndPointMiterBase( TotalFrame frame )
    {
        this._totalFrame = frame;
    }

    
    /// <summary>
    /// Any exception is swallowed, so pairs handled before a failure keep their new ends and later
    /// pairs stay unchanged. Lists of zero or one segment skip the loop.
    /// </summary>
    protected void EndPointToEndPointMiter<T>( List<T> segments, bool fallbackRotateBySlope ) where T : ProfileSegment
    {
        try
        {
            var vSort = _totalFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            var hSort = _totalFrame.CommonWallFrameInfo.FrameV.LeftToRight;

            for ( var i = 0; i < segments.Count - 1; i++ )
            {
                // The miter angle is the mean of the two segments' real pitches, each computed
                // with its own rotate-by-slope decision.
                var angle = ( segments[ i ].GetRealPitch( _totalFrame.IsRotateBySlope( segments[ i ], fallbackRotateBySlope ), vSort ) + segments[ i + 1 ].GetRealPitch( _totalFrame.IsRotateBySlope( segments[ i + 1 ], fallbackRotateBySlope ), vSort ) ) / 2;
                var normal = _totalFrame.CommonWallFrameInfo.FrameV.Normal;
                // When neither segment rotates by slope, the sort vectors are flattened to the
                // horizontal plane and world Z becomes the normal. The flattened vectors stay in
                // use for the later pairs.
                if ( !_totalFrame.IsRotateBySlope( segments[ i ], fallbackRotateBySlope ) &&
                     ! _totalFrame.IsRotateBySlope( segments[ i + 1 ], fallbackRotateBySlope ) )
                {
                    vSort = vSort.GetXYZWithZ( 0 ).Normalize();
                    hSort = hSort.GetXYZWithZ( 0 ).Normalize();
                    normal = XYZ.BasisZ;
                }
                // Rotates hSort about the normal by 90 degrees plus the angle, then crosses the
                // result with the normal. At angle 0 this gives back hSort itself, a plane square
                // to left-to-right.
                var lengthenDirection = Transform.CreateRotation( normal, Math.PI / 2 + angle ).OfVector( hSort ).CrossProduct( normal ).Normalize();
                // Both neighbours share the plane through the first segment's end point. The
                // Lengthen ends go through Set, while the HalfPlane ends are always overwritten.
                segments[ i ].RightLengthen = Set( segments[ i ].RightLengthen, new EndLengthen( lengthenDirection, segments[ i ].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile ) );
                segments[ i + 1 ].LeftLengthen = Set( segments[ i + 1 ].LeftLengthen, new EndLengthen( lengthenDirection, segments[ i ].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile ) );
                segments[ i ].RightHalfPlane = new EndLengthen( lengthenDirection, segments[ i ].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile );
                segments[ i + 1 ].LeftHalfPlane = new EndLengthen( lengthenDirection, segments[ i ].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile );
            }

            var firstProfileSegment = segments.FirstOrDefault();
            if ( firstProfileSegment != null )
            {
                firstProfileSegment.LeftLengthen = Set( firstProfileSegment.LeftLengthen, new EndLengthen( _totalFrame.CommonWallFrameInfo.FrameV.LeftToRight, firstProfileSegment.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile ) );
            }
            var lastProfileSegment = segments.LastOrDefault();
            if ( lastProfileSegment != null )
            {
                lastProfileSegment.RightLengthen = Set( lastProfileSegment.RightLengthen, new EndLengthen( _totalFrame.CommonWallFrameInfo.FrameV.LeftToRight, lastProfileSegment.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile ) );
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Keeps an existing end of type ExternallyLengthenedByOtherElements; otherwise it returns the
    /// new one, including when existing is null.
    /// </summary>
    private EndLengthen Set( EndLengthen existing, EndLengthen newly )
    {
        if ( existing != null && existing.LengthenType == EndLengthenType.ExternallyLengthenedByOtherElements )
        {
            // corner assigned - allow not to miter
            return existing;
        }
        else
        {
            return newly;
        }
    }


    /// <summary>
    /// Left segments come in their order, followed by the right segments reversed: left [A, B] and
    /// right [C, D] give [A, B, D, C].
    /// </summary>
    protected static List<T> GetSegmentsInSequence<T>(
        LeftProfileSegmentGroup<T> bottomLeftSegmentGroup,
        RightProfileSegmentGroup<T> bottomRightSegmentGroup ) where T : ProfileSegment
    {
        var segmentsMain = bottomLeftSegmentGroup.Segments.ToList();
        var segmentsSecondary = bottomRightSegmentGroup.Segments.ToList();
        segmentsSecondary.Reverse();
        segmentsMain.AddRange( segmentsSecondary );
        return segmentsMain;
    }
}
