/*
 * Miters the joint between a sloped and a non-sloped plate segment when the sloped one meets at a
 * right angle and each side's block holds exactly one beam. Miter scans adjacent pairs, and
 * Is90DegreeConnection tests the sloped segment's pitch and decides whether the corner is a
 * 270-degree one. GetMiterPlane then builds each side's end plane, pushed out by half the width of
 * the neighbouring block. Each segment receives its plane, and the neighbour's block width is
 * stored as an external flange.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

public class PlatesSlopedNonSlopedSingleItemDifferentWidthMiter : PlatesEndPointMiterBase, IPlatesMiter
{
    /// <summary>
    /// Holds the same TotalFrame instance as the base class's _totalFrame.
    /// </summary>
    protected readonly TotalFrame _frame;
    private readonly StudType _plateType;
    private readonly Document _doc;

    public PlatesSlopedNonSlopedSingleItemDifferentWidthMiter(
        TotalFrame frame,
        Document doc,
        StudType plateType ) : base( frame )
    {
        _doc = doc;
        _plateType = plateType;
        _frame = frame;
    }
    
    /// <summary>
    /// Pairs where both or neither segment is sloped are left alone. Any exception silently ends
    /// the pass, and changes already made are kept.
    /// </summary>
    public void Miter<T>( List<T> segments, bool fallbackRotateBySlope ) where T : ProfileSegment
    {
        try
        {
            for ( var i = 0; i < segments.Count - 1; i++ )
            {
                var connectedSegmentLeft = segments[ i ];
                var connectedSegmentRight = segments[ i + 1 ];

                var connectedSegmentLeftVertical = connectedSegmentLeft.IsSloped( _frame );
                var connectedSegmentRightVertical = connectedSegmentRight.IsSloped( _frame );

                // Here the sloped segment is on the left, so its pitch and settings drive the
                // 90-degree test. The second branch mirrors this with the sloped segment on the
                // right, and both branches write the same four ends.
                if ( connectedSegmentLeftVertical && !connectedSegmentRightVertical )
                {
                    var settingsLeft = connectedSegmentLeft.GetSegmentPlateSetting( _frame, _plateType );
                    var settings = connectedSegmentRight.GetSegmentPlateSetting( _frame, _plateType );

                    if (
                        Is90DegreeConnection( connectedSegmentLeft, settingsLeft, true, out var is270Corner ) && 
                        settingsLeft.Block.Definition.GetTotalBeamCount() == 1 && 
                        settings.Block.Definition.GetTotalBeamCount() == 1
                        )
                    {
                        
                        {
                            // These ends are assigned directly rather than through the base class
                            // Set, so an end lengthened by other elements is replaced here.
                            connectedSegmentRight.LeftLengthen = GetMiterPlane( connectedSegmentRight, settings, settingsLeft, FrameSide.Left, is270Corner, out var m );
                            connectedSegmentRight.StartFlange = m;
                            connectedSegmentRight.StartFlangeType = StartFlangeType.External;

                            connectedSegmentLeft.RightLengthen = GetMiterPlane( connectedSegmentLeft, settingsLeft, settings, FrameSide.Right, is270Corner, out var m2 );
                            connectedSegmentLeft.EndFlange = m2;
                            connectedSegmentLeft.EndFlangeType = StartFlangeType.External;
                        }
                    }
                }

                if ( !connectedSegmentLeftVertical && connectedSegmentRightVertical )
                {
                    var settingsLeft = connectedSegmentLeft.GetSegmentPlateSetting( _frame, _plateType );
                    var settings = connectedSegmentRight.GetSegmentPlateSetting( _frame, _plateType );

                    if (
                        Is90DegreeConnection( connectedSegmentRight, settings, false, out var is270Corner ) && 
                        settingsLeft.Block.Definition.GetTotalBeamCount() == 1 && 
                        settings.Block.Definition.GetTotalBeamCount() == 1
                        )
                    {
                        
                        {
                            connectedSegmentRight.LeftLengthen = GetMiterPlane( connectedSegmentRight, settings, settingsLeft, FrameSide.Left, is270Corner, out var m );
                            connectedSegmentRight.StartFlange = m;
                            connectedSegmentRight.StartFlangeType = StartFlangeType.External;

                            connectedSegmentLeft.RightLengthen = GetMiterPlane( connectedSegmentLeft, settingsLeft, settings, FrameSide.Right, is270Corner, out var m2 );
                            connectedSegmentLeft.EndFlange = m2;
                            connectedSegmentLeft.EndFlangeType = StartFlangeType.External;
                        }
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Rotation by slope comes from the sloped segment's own settings, not from a fallback. For a
    /// perpendicular pitch, IsAngle90 true gives is270Corner false when the sloped segment is on
    /// the left and true when it is on the right; IsAngle90 false reverses both. A pitch that is
    /// not perpendicular returns false, with is270Corner false.
    /// </summary>
    private bool Is90DegreeConnection<T>(
        T verticalSegment,
        PlateSettings verticalSegmentBlock,
        bool verticalSegmentIsOnLeft,
        out bool is270Corner)
        where T: ProfileSegment
    {
        var rotateBySlope = !verticalSegmentBlock.Settings.DoNotRotateBySlope;
        is270Corner = false;
        if ( ProfileSegment.CurrentPitchIsPerpendicular( verticalSegment.GetRealPitch( rotateBySlope, _frame.CommonWallFrameInfo.FrameV.BottomToTop ) ) )
        {
            if ( MitterByParameters.IsAngle90( verticalSegment.GetRealPitch( rotateBySlope, _frame.CommonWallFrameInfo.FrameV.BottomToTop ), _plateType.IsBottomPlateOrBottomPad() ) )
            {
                is270Corner = ! verticalSegmentIsOnLeft;
            }
            else
            {
                is270Corner = verticalSegmentIsOnLeft;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The direction is the profile curve's GetVector for the left end and its negation for the
    /// right end, and it is reversed for a 270-degree corner. The origin moves along that direction
    /// by half the connected block's width: a width of 0.2 shifts it 0.1 and returns 0.2 as
    /// connectedFlange. If BlockAnalyzer throws, the flange stays 0 and the origin stays at the end
    /// point.
    /// </summary>
    protected EndLengthen GetMiterPlane<T>( 
        T segment, 
        PlateSettings segmentSettings, 
        PlateSettings connectedSegmentSettings, 
        FrameSide miterSide, 
        bool is270Corner,
        out double connectedFlange)
        where T : ProfileSegment
    {
        connectedFlange = 0;
        var lengthenDirection = GetVectorToRidge( segment, miterSide );
        if ( is270Corner ) lengthenDirection = lengthenDirection.Negate();
        var origin = GetProfileEndPointOrigin( segment, miterSide );

        try
        {
            var blockWidth = new BlockAnalyzer( connectedSegmentSettings.Block, _frame, _doc ).GetBlockWidth( true );
            connectedFlange = blockWidth;
            origin += lengthenDirection * blockWidth / 2;
        }
        catch
        {
            // ignored
        }

        return new EndLengthen( lengthenDirection, origin, EndLengthenType.AutoCalculatedFromProfile ) { Settings = new AdditionalSerializableSettingsBase() };
    }
    
    private XYZ GetVectorToRidge<T>(
        T segment,
        FrameSide miterSide )
        where T: ProfileSegment
    {
        if ( miterSide == FrameSide.Left )
        {
            return segment.ProfileCurve.GetVector();
        }
        else
        {
            return segment.ProfileCurve.GetVector().Negate();
        }
    }
    
    /// <summary>
    /// The left end uses the curve's start point and the right end uses its end point, matching
    /// GetVectorToRidge.
    /// </summary>
    private XYZ GetProfileEndPointOrigin<T>(
        T segment,
        FrameSide miterSide )
        where T: ProfileSegment
    {
        if ( miterSide == FrameSide.Left )
        {
            return segment.ProfileCurve.GetStartPoint();
        }
        else
        {
            return segment.ProfileCurve.GetEndPoint();
        }
    }
}
