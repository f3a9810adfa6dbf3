/*
 * Builds the parameter/value pairs for a girder that has just been placed, from the girder itself
 * and from the beams beside it (GirderInsertionData.SideBeams). Each helper pairs a ParamInfo,
 * which finds a parameter by name on an element, with a computed value. A helper returns null when
 * it throws, and Provide adds only the non-null pairs, so one failed value leaves the others in
 * place. The values come from three sources: the girder's own built-in parameters (volume, cut
 * length), the first beam on each side (slope angles, depth, flanges, sort mark), and the ridge
 * boundary and datum geometry (slope angles). The DocumentContainer passed to the constructor is
 * used only to build the common rafter filter that picks which side beam supplies the depth and
 * the sort mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.BimCore.Services.Parameters.ParameterValues.Double;
using EltaTo.BimCore.Services.Parameters.ParameterValues.String;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters
{
    public class ParametersWithValuesForInsertedGirderProvider : IValueProvider<GirderInsertionData, List<ValueAndParamInfo>>
    {
        /// <summary>
        /// Passed on to GirderSideBeamsProvider.ConstructCommonRafterFilter, directly in
        /// GetFMHostMemberSortMark and through the static GetBeamSymbolD.
        /// </summary>
        private DocumentContainer _docH;

        public ParametersWithValuesForInsertedGirderProvider(DocumentContainer docH) 
        {
            _docH = docH;
        }
        /// <summary>
        /// Returns an empty list when insertionData or its GirderInstance is null. Pairs are added
        /// in a fixed order: sort mark, the two slope angles, start and end angles, #d, volume, cut
        /// length, then both flanges. If something throws outside a helper, for example while
        /// reading SideBeams for an argument, the outer catch returns the pairs collected up to
        /// that point.
        /// </summary>
        public List<ValueAndParamInfo> Provide(GirderInsertionData insertionData)
        {

            var result = new List<ValueAndParamInfo>();

            try
            {
                if (insertionData?.GirderInstance != null)
                {
                    //  FM HostMemberSortMark
                    ValueAndParamInfo fmHostMemberSortMark = GetFMHostMemberSortMark(insertionData);
                    if (fmHostMemberSortMark != null)
                    {
                        result.Add(fmHostMemberSortMark);
                    }

                    //  #Slope_Angle
                    ValueAndParamInfo slopAngle =
                        GetSlopeAngle(insertionData, "#Slope_Angle");
                    if (slopAngle != null)
                    {
                        result.Add(slopAngle);
                    }

                    //  #Slope_T_Angle
                    ValueAndParamInfo slopTAngle = GetSlopeAngle(insertionData,
                        "#Slope_T_Angle");
                    if (slopTAngle != null)
                    {
                        result.Add(slopTAngle);
                    }
                    //  Slope_Angle_Start
                    ValueAndParamInfo slopeAngleStart = GetSlopeAngleOnEnd(insertionData,
                        "Slope_Angle_Start", 
                        insertionData.SideBeams.FromBeam.Beams.FirstOrDefault());
                    // The start angle is measured on the first From beam. The end angle below is
                    // measured on the first To beam.
                    if (slopeAngleStart != null)
                    {
                        result.Add(slopeAngleStart);
                    }

                    //  Slope_Angle_End
                    ValueAndParamInfo slopeAngleEnd = GetSlopeAngleOnEnd(insertionData,
                           "Slope_Angle_End",
                           insertionData.SideBeams.ToBeam.Beams.FirstOrDefault());
                    if (slopeAngleEnd != null)
                    {
                        result.Add(slopeAngleEnd);
                    }

                    //  #d
                    ValueAndParamInfo beamSymbolD = GetBeamSymbolD(_docH, insertionData);
                    if (beamSymbolD != null)
                    {
                        result.Add(beamSymbolD);
                    }
                    
                    //  Framing Member Volume
                    ValueAndParamInfo beamVolume = GetBeamVolume(insertionData);
                    if (beamVolume != null)
                    {
                        result.Add(beamVolume);
                    }

                    //  Fraiming Member CutLength
                    ValueAndParamInfo beamCutLength = GetBeamCutLength(insertionData);
                    if (beamCutLength != null)
                    {
                        result.Add(beamCutLength);
                    }

                    // Unlike the entries above, the two flange entries are built inline with no
                    // null check and are always added once reached. Each value is
                    // FramingBeamUtils.GetB of the first beam on its side, and the parameter is
                    // found through ParameterByParameterNameProvider under a GLOBAL_PARAMETERS
                    // name.
                    ValueAndParamInfo startFlange = new ValueAndParamInfo()
                    {
                        P = new ParamInfo(
                            new DoubleByParamValueProvider(
                                new ParameterByParameterNameProvider(
                                    GLOBAL_PARAMETERS.START_FLANGE))),
                        Value = FramingBeamUtils.GetB(insertionData.SideBeams.FromBeam.Beams.FirstOrDefault())
                    };
                    
                    ValueAndParamInfo endFlange = new ValueAndParamInfo()
                    {
                        P = new ParamInfo(
                            new DoubleByParamValueProvider(
                                new ParameterByParameterNameProvider(
                                    GLOBAL_PARAMETERS.END_FLANGE))),
                        Value = FramingBeamUtils.GetB(insertionData.SideBeams.ToBeam.Beams.FirstOrDefault())
                    };

                    result.Add(startFlange);
                    result.Add(endFlange);
                }
            }
            catch
            {
                //inspite exception we can show details
            }


            return result;
        }

        /// <summary>
        /// Reads the girder's built-in STRUCTURAL_FRAME_CUT_LENGTH and pairs it with the parameter
        /// "Framing Member Cut Length", looked up with the shared flag set to true.
        /// </summary>
        private ValueAndParamInfo GetBeamCutLength(GirderInsertionData insertionData)
        {
            try
            {
                //  FraimingMemberCutLength
                var pI_FraimingMemberCutLength = new ParamInfo(
                    new DoubleByParamValueProvider(
                        new ParameterByParameterNameProviderAndSharedOrNot(
                            "Framing Member Cut Length", true)));

                double cutLength = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(insertionData.GirderInstance, BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
                
                return new ValueAndParamInfo()
                {
                    P = pI_FraimingMemberCutLength,
                    Value = cutLength
                };
            }
            catch
            {
                //inspite exception we can show details
            }

            return null;
        }

        /// <summary>
        /// Same pattern as GetBeamCutLength, but reads the girder's built-in HOST_VOLUME_COMPUTED
        /// for "Framing Member Volume".
        /// </summary>
        private ValueAndParamInfo GetBeamVolume(GirderInsertionData insertionData)
        {
            try
            {
                //  Framing Member Volume
                ParamInfo pI_BeamVolume = new ParamInfo(
                    new DoubleByParamValueProvider(
                        new ParameterByParameterNameProviderAndSharedOrNot(
                            "Framing Member Volume", true)));

                double volume = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(insertionData.GirderInstance, BuiltInParameter.HOST_VOLUME_COMPUTED);

                return new ValueAndParamInfo()
                {
                    P = pI_BeamVolume,
                    Value = volume
                };
            }
            catch
            {
                //inspite exception we can show details
            }

            return null;
        }

        /// <summary>
        /// Finds a depth through a chain of fallbacks, where each zero test uses
        /// DoubleUtilities.IsDoublesEqual. It tries #d on the first From beam, then #d on the first
        /// To beam. Next it tries BeamUtils.GetH of whichever of those beams passes the common
        /// rafter filter, From first. Failing that, it takes the larger GetH of the two. Example:
        /// both #d are 0, neither beam is a common rafter, and GetH gives 0.5 and 0.75, so d is
        /// 0.75. Static, so callers pass the document container explicitly.
        /// </summary>
        public static ValueAndParamInfo GetBeamSymbolD(DocumentContainer docH, GirderInsertionData insertionData)
        {
            try
            {
                //  #d
                ParamInfo pI_D = new ParamInfo(
                    new DoubleByParamValueProvider(
                        new ParameterByParameterNameProviderAndSharedOrNot(
                            "#d", false)));
                double d = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(insertionData.SideBeams.FromBeam.Beams.FirstOrDefault(),
                    "#d");
                if (DoubleUtilities.IsDoublesEqual(d, 0))
                {
                    d = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(insertionData.SideBeams.ToBeam.Beams.FirstOrDefault(),
                        "#d");
                }

                if (DoubleUtilities.IsDoublesEqual(d, 0))
                {
                    // When this filter is null, both rafter checks are skipped and the chain goes
                    // straight to the larger height.
                    IFilter<Element> commonRafterFilter =
                        GirderSideBeamsProvider.ConstructCommonRafterFilter(docH);

                    if (commonRafterFilter != null &&
                        commonRafterFilter.Belongs(insertionData.SideBeams.FromBeam.Beams.FirstOrDefault()))
                    {
                        d = BeamUtils.GetH(insertionData.SideBeams.FromBeam.Beams.FirstOrDefault());
                    }

                    if (DoubleUtilities.IsDoublesEqual(d, 0))
                    {
                        if (commonRafterFilter != null &&
                            commonRafterFilter.Belongs(insertionData.SideBeams.ToBeam.Beams.FirstOrDefault()))
                        {
                            d = BeamUtils.GetH(insertionData.SideBeams.ToBeam.Beams.FirstOrDefault());
                        }
                    }


                    if (DoubleUtilities.IsDoublesEqual(d, 0)) //если все еще 0, то выберем максимальный
                    {
                        d = new List<double>()
                        {
                            BeamUtils.GetH(insertionData.SideBeams.FromBeam.Beams.FirstOrDefault()),
                            BeamUtils.GetH(insertionData.SideBeams.ToBeam.Beams.FirstOrDefault())
                        }.Max(
                        );
                    }
                }

                return new ValueAndParamInfo()
                {
                    P = pI_D,
                    Value = d
                };
            }
            catch
            {
                //inspite exception we can show details
            }

            return null;
        }

        /// <summary>
        /// Passes the ridge boundary's end-plane normal and the datum's BottomToTop and LeftToRight
        /// vectors to AngleUtils.GetAngleOnPlane. paramName only names the target parameter, so
        /// #Slope_Angle and #Slope_T_Angle receive the same value.
        /// </summary>
        public static ValueAndParamInfo GetSlopeAngle(GirderInsertionData insertionData, string paramName)
        {
            //  #Slope_Angle
            try
            {
                ParamInfo pI_Slope_Angle = new ParamInfo(
                    new DoubleByParamValueProvider(
                        new ParameterByParameterNameProviderAndSharedOrNot(
                            paramName, false)));
                double slopAngle = AngleUtils.GetAngleOnPlane(
                    insertionData.RidgeBoundary.EndPlane.Normal,
                    insertionData.Datum.FV.BottomToTop, insertionData.Datum.FV.LeftToRight);

                return new ValueAndParamInfo()
                {
                    P = pI_Slope_Angle,
                    Value = slopAngle
                };
            }
            catch
            {
                //inspite exception we can show details
            }

            return null;
        }

        /// <summary>
        /// Projects the end beam's direction onto the ridge boundary's bottom plane. The direction
        /// comes from a copy of its location curve, turned to point the positive way. The angle
        /// between the datum's LeftToRight vector and that projection is then measured with
        /// XYZ.BasisZ as the third argument. Any exception, including one caused by the end beam,
        /// makes this return null, and the entry is left out.
        /// </summary>
        private ValueAndParamInfo GetSlopeAngleOnEnd(GirderInsertionData insertionData, string paramName, Element endBeam)
        {
            //  #Slope_Angle
            try
            {
                ParamInfo pI_Slope_Angle = new ParamInfo(
                    new DoubleByParamValueProvider(
                        new ParameterByParameterNameProviderAndSharedOrNot(
                            paramName, false)));

                XYZ endBeamVector =
                    VectorUtils.GetVectorOnPlane(
                        VectorUtils.GetVectorOfCurveByToPositiveDirection(
                            LocationUtils.GetLocationCurveCurveAsCopy(endBeam)),
                        insertionData.RidgeBoundary.BottomPlane);

                double slopAngle = AngleUtils.GetAngleOnPlane(
                    insertionData.Datum.FV.LeftToRight,
                    endBeamVector,
                    XYZ.BasisZ);

                // Angles of π/2 or more become θ − π after the two steps. For 2π/3 (120°), the
                // first line gives −π/6, and the second gives −(π/2 − π/6) = −π/3 (−60°). Exactly
                // π/2 becomes −π/2.
                if (slopAngle > Math.PI / 2 || DoubleUtilities.IsDoublesEqual(slopAngle, Math.PI / 2))
                {
                    slopAngle = Math.PI / 2 - slopAngle;
                    slopAngle = -(Math.PI / 2 - Math.Abs(slopAngle));
                }

                return new ValueAndParamInfo()
                {
                    P = pI_Slope_Angle,
                    Value = slopAngle
                };
            }
            catch
            {
                //inspite exception we can show details
            }

            return null;
        }

        /// <summary>
        /// Copies the "FM HostMemberSortMark" string value from a side beam. It searches in this
        /// order: From beams passing the common rafter filter, then To beams passing it, then any
        /// From beam, then any To beam. Each time, the first beam in list order whose value is not
        /// null, empty or whitespace wins. Returns null when no beam qualifies. The value is
        /// whatever object the parameter provider returns for that beam.
        /// </summary>
        private ValueAndParamInfo GetFMHostMemberSortMark(GirderInsertionData insertionData)
        {
            try
            {
                //  FM HostMemberSortMark
                ParamInfo pI_FM_HostMemberSortMark = new ParamInfo(
                    new StringByParamValueProvider(
                        new ParameterByParameterNameProviderAndSharedOrNot(
                            "FM HostMemberSortMark", true)));

                IFilter<Element> commonRafterFilter =
                    GirderSideBeamsProvider.ConstructCommonRafterFilter(_docH);

                Element related = insertionData.SideBeams.FromBeam.Beams.Find(x =>
                                                              commonRafterFilter.Belongs(x)
                                                              && !string.IsNullOrWhiteSpace(pI_FM_HostMemberSortMark.ParameterProvider.Provide(x)?.ToString()))
                                                          ?? insertionData.SideBeams.ToBeam.Beams.Find(x =>
                                                              commonRafterFilter.Belongs(x)
                                                              && !string.IsNullOrWhiteSpace(pI_FM_HostMemberSortMark.ParameterProvider.Provide(x)?.ToString()));

                if (related == null)
                {
                    related = insertionData.SideBeams.FromBeam.Beams.Find(x => !string.IsNullOrWhiteSpace(pI_FM_HostMemberSortMark.ParameterProvider.Provide(x)?.ToString()))
                              ?? insertionData.SideBeams.ToBeam.Beams.Find(x => !string.IsNullOrWhiteSpace(pI_FM_HostMemberSortMark.ParameterProvider.Provide(x)?.ToString()));
                }

                if (related != null)
                {
                    object value = pI_FM_HostMemberSortMark.ParameterProvider.Provide(related);

                    return new ValueAndParamInfo()
                    {
                        P = pI_FM_HostMemberSortMark,
                        Value = value
                    };
                }
            }
            catch
            {
                //inspite exception we can show details
            }

            return null;
        }
    }
}
