/*
 * Computes the parameter values to write onto a placed sleeper from three inputs: its layout
 * curve, the chosen roof face and the instance orientation. Each helper pairs a parameter locator,
 * by name or built-in id, with a value, and returns null when its geometry step fails. Provide
 * collects the non-null pairs in a fixed order: face slope, curve slope, start angle, end angle,
 * side flag and sleeper number. For curve-based families, Provide rewrites the start and end
 * angles after the side flag has read them.
 */
using EltaTo.BimCore.Models.Parameters;
using EltaTo.BimCore.Services.Parameters.ParameterValues.Double;
using EltaTo.BimCore.Services.Parameters.ParameterValues.Integer;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.Parameters;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;

public class SleeperParametersProvider : IValueProvider<InsertedSleeperData, List<ValueAndParamInfo>>
{
    private DocumentContainer _docH;


    public SleeperParametersProvider (DocumentContainer docH)
    {
        _docH = docH;
    }

    public List<ValueAndParamInfo> Provide (InsertedSleeperData item)
    {
        var list = new List<ValueAndParamInfo>();

        // An exception partway returns the pairs gathered so far, with no error.
        try
        {
            var faceAngleParam = GetFaceSlopeAngle(item, "#Slope_Angle");

            if (faceAngleParam != null)
            {
                list.Add(faceAngleParam);
            }

            var slopeAngleParam = GetSlopeAngle(item, "Slope_Angle");

            if (slopeAngleParam != null)
            {
                list.Add(slopeAngleParam);
            }

            var startAngleParam = GetSlopeAngleStart(item, "Slope_Angle_Start");
            if (startAngleParam != null)
            {
                list.Add(startAngleParam);
            }

            // The end angle comes from the same routine as the start, so both carry the same value
            // under different parameter names.
            var endAngleParamInfo = GetSlopeAngleStart(item, "Slope_Angle_End");
            if (endAngleParamInfo != null)
            {
                list.Add(endAngleParamInfo);
            }

            // The side is decided here, before the curve-based branch below makes the end angle
            // non-negative. If it were decided later, a curve-based sleeper with an end angle
            // would always read Left.
            var isLeft = GetIsLeftOrRightSide(item, endAngleParamInfo ?? startAngleParam);
            if (isLeft != null)
            {
                list.Add(isLeft);
            }

            // The pairs were already added to the list as references, so the rewrites below change
            // the listed values too.
            if (item.PlacementType == FamilyPlacementType.CurveBased)
            {
                if (startAngleParam != null)
                {
                    if (((double)startAngleParam.Value) < 0)
                    {
                        startAngleParam.Value = Math.Abs((double)startAngleParam.Value);
                    }

                    // Example: a start of -0.3 becomes 0.3, then -(1.5708 - 0.3) = -1.2708.
                    startAngleParam.Value = -(Math.PI / 2 - (double)startAngleParam.Value);
                }

                if (endAngleParamInfo != null)
                {
                    if (((double)endAngleParamInfo.Value) < 0)
                    {
                        endAngleParamInfo.Value = Math.Abs((double)endAngleParamInfo.Value);
                    }
                }
            }

            var sleeperIndexParam = GetSleeperIndex(item);

            if (sleeperIndexParam != null)
            {
                list.Add(sleeperIndexParam);
            }
        }
        catch (Exception e)
        {
            
        }



        return list;
    }

    /// <summary>
    /// Not wrapped in try; a null item throws here, and Provide's catch stops the list at that
    /// point.
    /// </summary>
    private ValueAndParamInfo GetSleeperIndex (InsertedSleeperData item)
    {
        var paramInfo = new ParamInfo(new IntegerByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("Sleeper Number", false)));
        return new ValueAndParamInfo() { P = paramInfo, Value = item.SleeperIndex };  
    }

    /// <summary>
    /// Angle with the horizontal of a segment that starts at the curve's midpoint (normalized
    /// parameter 0.5) and runs 10 units along the sleeper's facing orientation.
    /// </summary>
    private ValueAndParamInfo GetSlopeAngleT (InsertedSleeperData insertionData)
    {
        try
        {
            var paramInfo = new ParamInfo(new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("#Slope_T_Angle", false)));

            var sleerDirection = insertionData.Sleeper.FacingOrientation;


            var mP = insertionData.LC.Evaluate(0.5,true);

            var p2 = mP + sleerDirection * 10;
            var angle = AngleUtils.GetAngleWithHorizontalPlain(LineUtils.NewLineBound(mP, p2), false);

            return new ValueAndParamInfo() { P = paramInfo, Value = angle };
        }
        catch { }

        return null;
    }

    private ValueAndParamInfo GetFaceSlopeAngle (InsertedSleeperData insertionData, string paramName)
    {
        try
        {
            var paramInfo = new ParamInfo(new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot(paramName, false)));

            // Uses the face's bottom-to-top direction, so the value is the face's slope measured
            // at the sleeper's midpoint.
            var sleerDirection = insertionData.HostModel.HostModel.SelectedFace.FaceVectors.BottomToTop;


            var mP = insertionData.LC.Evaluate(0.5,true);

            // The length of 10 only keeps the line above Revit's short-curve tolerance; the angle
            // depends on direction alone.
            var p2 = mP + sleerDirection * 10;
            var angle = AngleUtils.GetAngleWithHorizontalPlain(LineUtils.NewLineBound(mP, p2), false);

            return new ValueAndParamInfo() { P = paramInfo, Value = angle };
        }
        catch { }

        return null;
    }

    /// <summary>
    /// A negative angle selects the parameter named Right; zero or positive selects Left. The
    /// chosen parameter is set to 1, and the other one is not written.
    /// </summary>
    private ValueAndParamInfo GetIsLeftOrRightSide (InsertedSleeperData item, ValueAndParamInfo endAngleParamInfo)
    {
        if (endAngleParamInfo != null)
        {
            var side = "Left";

            if (((double)endAngleParamInfo.Value) < 0)
            {
                side = "Right";
            }

            var paramInfo = new ParamInfo(new IntegerByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot(side, false)));

            return new ValueAndParamInfo() { P = paramInfo, Value = 1 };
        }

        return null;
    }

    /// <summary>
    /// Measures the layout curve's direction against the face's bottom-to-top vector on the face
    /// plane, with the reversed face normal passed as the plane's reference.
    /// </summary>
    private ValueAndParamInfo GetSlopeAngleStart (InsertedSleeperData item, string paramName)
    {
        try
        {
            var paramInfo = new ParamInfo(new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot(paramName, false)));

            var vector = item.HostModel.HostModel.SelectedFace.FaceVectors;
            var dir = vector.Normal.Negate();

            double angle = AngleUtils.GetAngleOnPlane(VectorUtils.GetVectorOfCurveByToPositiveDirection(item.LC), vector.BottomToTop, dir, false,false,false);

            // Angles near 0, 180 degrees or a right angle snap to 0. A non-curve-based family then
            // gets π/2 - 0 = 1.5708.
            if (AngleUtils.Is0Or180(angle) || AngleUtils.IsAnglePerpendicular (angle))
            {
                angle = 0d;
            }

            // Values above 1.5π wrap to negative. Example: 5.5 - 6.2832 = -0.7832. For a
            // non-curve-based family this becomes -1.5708 + 0.7832 = -0.7876.
            if (angle > Math.PI*1.5)
            {
                angle -= 2 * Math.PI;


                if(item.PlacementType != FamilyPlacementType.CurveBased)
                {
                    angle = -Math.PI/2 - angle;
                }
            }
            else
            {
                // Example: 0.4 becomes 1.5708 - 0.4 = 1.1708. Curve-based families keep the
                // measured value.
                if (item.PlacementType != FamilyPlacementType.CurveBased)
                {
                    //to make left. extrusion as it is in revit
                    angle = Math.PI / 2 - angle;
                }
            }

            return new ValueAndParamInfo() { P = paramInfo, Value = angle };
        }
        catch (Exception e)
        {
        }

        return null;
    }

    /// <summary>
    /// Writes the built-in cross-section bend direction angle from the face normal, facing
    /// orientation and hand orientation, shifted by -π, so a raw π becomes 0.
    /// </summary>
    public static ValueAndParamInfo GetCrossRotationParameter (InsertedSleeperData insertionData)
    {
        try
        {
            var paramInfo = new ParamInfo(new DoubleByParamValueProvider(new ParameterByBuiltInProvider(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE)));

            var val = AngleUtils.GetAngleOnPlane(insertionData.HostModel.HostModel.SelectedFace.FaceVectors.Normal, insertionData.Sleeper.FacingOrientation, insertionData.Sleeper.HandOrientation, false, false, false);

            val = val - Math.PI;
            return new ValueAndParamInfo() { P = paramInfo, Value = val};
        }
        catch
        {
        }

        return null;
    }

    public static ValueAndParamInfo GetSlopeAngle (InsertedSleeperData insertionData, string paramName)
    {
        try
        {
            var paramInfo = new ParamInfo(new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot(paramName, false)));
            // Measures the whole layout curve against the horizontal, unlike the face slope, which
            // follows the face's bottom-to-top direction.
            var angle = AngleUtils.GetAngleWithHorizontalPlain(insertionData.LC, false);

            return new ValueAndParamInfo() { P = paramInfo, Value = angle };
        }
        catch
        {
        }

        return null;
    }
}
