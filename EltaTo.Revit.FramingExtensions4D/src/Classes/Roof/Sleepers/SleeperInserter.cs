/*
 * Places a single sleeper beam on the selected roof face and stamps it with parameters and
 * persisted insertion info. Insert takes the host split, the insertion configuration and the
 * element type from injected providers. It then finds the face edge crossed by a line from the
 * face centre towards the face top and inserts the sleeper along that edge. After a regeneration
 * the sleeper receives end elevations, cross-section rotation and slope angles, then
 * provider-computed parameters, centre justification and marks, and finally its
 * SleeperInsertionInfo is saved through the persistence schema. Each stage is guarded, so failures
 * yield an empty result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.CreateElementUtils;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.HostModel;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.DTO;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.SplitExtentions.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers
{
    public class SleeperInserter
    {
        private DocumentContainer _docH;
        private IProvider<HostSplitM> _hostProvider;
        private IProvider<RafterInsertionConfig> _configProvider;
        private IValueProvider<RafterInsertionConfig, ElementType> _symbolProvider;
        private IValueProvider<InsertedSleeperData, List<ValueAndParamInfo>> _parametersProvider;
        private IValueProvider<InsertedSleeperData, SleeperInsertionInfo> _sleeperInsertionInfoProvider;
        private IProvider<GeneralElementSchema<SleeperInsertionInfo>> _sleeperPersistanceSchemaProvider;

        public SleeperInserter(DocumentContainer docH, IProvider<HostSplitM> hostProvider,
                    IProvider<RafterInsertionConfig> configProvider, IValueProvider<RafterInsertionConfig,
                    ElementType> symbolProvider, IValueProvider<InsertedSleeperData, List<ValueAndParamInfo>> parametersProvider, IValueProvider<InsertedSleeperData,SleeperInsertionInfo> sleeperInsertionInfoProvider, IProvider< GeneralElementSchema<SleeperInsertionInfo>> sleeperPersistanceSchemaProvider)
        {
            _docH = docH;
            _hostProvider = hostProvider;
            _configProvider = configProvider;
            _symbolProvider = symbolProvider;
            _parametersProvider = parametersProvider;
            _sleeperInsertionInfoProvider = sleeperInsertionInfoProvider;
            _sleeperPersistanceSchemaProvider = sleeperPersistanceSchemaProvider;

        }
        /// <summary>
        /// Returns a list holding the new sleeper, or an empty list when the host, config or type
        /// is missing, when the edge search does not leave exactly one edge, when insertion returns
        /// null, or when any step throws. At most one sleeper is ever added.
        /// </summary>
        public List<Element> Insert()
        {
            List<Element> result = new List<Element>();
            try
            {
                HostSplitM host = _hostProvider.Provide();
                if (host != null)
                {
                    var config = _configProvider.Provide();
                    if (config != null)
                    {
                        ElementType type = (ElementType)_symbolProvider.Provide(config);
                        if (type != null)
                        {
                            // Builds a probe line from the face centre C that runs 10000 units
                            // along the face's bottom-to-top vector, so it can cross the upper
                            // boundary edge.
                            var testLine = host.HostModel.SelectedFace.FaceI.C.NewLine(
                            host.HostModel.SelectedFace.FaceI.C +
                            host.HostModel.SelectedFace.FaceVectors.BottomToTop * 10000d, true);

                            // Edges crossed by the probe are the candidates for the sleeper's
                            // placement line.
                            var toRefL = host.HostModel.SelectedFace.FaceI.EdgesAllAsCurves.FindAll(x => !x.GetIntersectPointsReal(testLine).IsNullOrEmptyIList());

                            if (!toRefL.IsNullOrEmptyIList())
                            {
                                // Edges parallel to the probe (in either sense, tolerance 0.0001)
                                // are dropped, because a collinear edge touches the probe along
                                // its length instead of crossing it. On a rectangular face only
                                // the top edge remains; if the probe passes exactly through a
                                // corner, two edges remain and nothing is inserted.
                                toRefL.RemoveAll(x => x.GetVectorOfCurve().IsVectorsEqualAnySideByPointCompare(testLine.Direction, 0.0001));
                                if (toRefL.Count == 1)
                                {
                                    Curve lc = toRefL[0];
                                    // The edge is turned to its positive direction so the
                                    // placement curve and posDir, which is reused for the slope
                                    // angles, point the same way.
                                    XYZ posDir = lc.GetVectorOfCurveByToPositiveDirection();
                                    lc = lc.MakeCurveGoDirection(posDir);

                                    FamilyInstance sleeper = InsertSleeper(host.HostModel.SelectedFace, type as FamilySymbol, lc);
                                    if (sleeper != null)
                                    {
                                        // Regenerates so the new instance's geometry and
                                        // orientation are current before parameters are read and
                                        // written.
                                        _docH.RegenerateDocument();
                                        InsertedSleeperData insertionData = new InsertedSleeperData()
                                        {
                                            SleeperIndex = config.Index,
                                            HostModel = host,
                                            LC = lc,
                                            Sleeper = sleeper

                                        };
                                        SetSleeperSpecificParameters(insertionData, posDir);
                                        var paramsInfo = _parametersProvider.Provide(insertionData);

                                        if (!paramsInfo.IsNullOrEmptyIList())
                                            paramsInfo.ForEach(x => x.P.ParameterProvider.SetValue(sleeper, x.Value));

                                        FramingRoofHipValleyGirderSleeperJustificationSetter.SetCenterParameters(sleeper);

                                        // The null-conditional chain skips marking when the config
                                        // has no mark settings.
                                        config?.MarkConfig?.Marks?.Apply(sleeper, RoofBeamType.Sleeper);

                                        var persistanceSchema = _sleeperPersistanceSchemaProvider.Provide();
                                        // Stores the insertion info on the sleeper;
                                        // AllInsertedSleepersBySelectionProvider relies on this
                                        // info to find sleepers and group them by roof.
                                        persistanceSchema.SaveInfo(sleeper, _sleeperInsertionInfoProvider.Provide(insertionData));

                                        result.Add(sleeper);
                                    }
                                }
                            }


                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return result;
        }
        /// <summary>
        /// Sets both end elevation offsets to 0, rotates the cross-section, then writes the two
        /// slope angles. Exceptions are swallowed, so values written before a failure stay in
        /// place.
        /// </summary>
        private void SetSleeperSpecificParameters(InsertedSleeperData insertionData, XYZ posDir)
        {
            try
            {
                insertionData.Sleeper.SetParameterValue(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION, 0);
                insertionData.Sleeper.SetParameterValue(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION, 0);
                SetCrossSection(insertionData);
                insertionData.Sleeper.SetParameterValue("#Slope_T_Angle", BeamCreator.GetAnglePerpendicularyWithGround(insertionData.HostModel.HostModel.SelectedFace.FaceVectors, posDir, true));
                var secondFace = insertionData.HostModel.HostModel.GetFirstTopFaceConnectedToFace(insertionData.HostModel.HostModel.SelectedFace);
                if (secondFace != null)
                {
                    // Intersecting the plane normal to the sleeper axis with the plane of the
                    // connected top face (both through the origin) gives a direction that lies in
                    // that face and is perpendicular to the sleeper.
                    XYZ resDirSecondFace = Geometry.IntersectionUtils.PlanePlaneIntersection(Plane.CreateByNormalAndOrigin(posDir, XYZ.Zero), Plane.CreateByNormalAndOrigin(secondFace.FaceVectors.Normal, XYZ.Zero))?.Direction;
                    if (resDirSecondFace != null)
                    {
                        XYZ rot = posDir.CrossProduct(insertionData.Sleeper.FacingOrientation).Normalize();

                        // The signed slope of that direction, measured about rot on the posDir
                        // plane, becomes its deviation from a right angle. A slope of π/3 gives
                        // |π/2 − π/3| = π/6, and a slope of −π/2 gives 0.
                        double netAngleSecond = Math.Abs(Math.PI / 2 - Math.Abs(resDirSecondFace.GetMinSlopeWithSignOnPlane(rot, posDir)));
                        insertionData.Sleeper.SetParameterValue("#Slope_Angle_T", netAngleSecond);

                    }
                }

            }
            catch
            {
                
            }

        }
        /// <summary>
        /// Applies the cross-rotation value from SleeperParametersProvider and regenerates only
        /// when a value is returned, so later steps see the rotated section.
        /// </summary>
        private void SetCrossSection(InsertedSleeperData insertionData)
        {
            try
            {
                var result = SleeperParametersProvider.GetCrossRotationParameter(insertionData);
                if (result != null)
                {
                    result?.P?.ParameterProvider?.SetValue(insertionData.Sleeper, result.Value);
                    insertionData.Sleeper.Document.RegenerateDocument();
                }
            }
            catch
            {
                
            }
        }
        /// <summary>
        /// Curve-based families are hosted on the selected face's reference along the line; any
        /// other placement type is inserted as a beam along the curve.
        /// </summary>
        private FamilyInstance InsertSleeper(HostFaceM selectedFace, FamilySymbol sleeperSymbol, Curve lc)
        {
            if (sleeperSymbol.Family.FamilyPlacementType == FamilyPlacementType.CurveBased)
            {
                return CreateFamilyInstanceUtils.NewFamilyInstance(_docH.Doc, selectedFace.FaceI.R, lc as Line, sleeperSymbol);
            }
            else
            {
                return BeamUtils.Insert(_docH.Doc, lc, sleeperSymbol, false);

            }

        }
        /// <summary>
        /// Looks among the host element's faces, read at fine detail level, for the one equal to
        /// the selected face; returns null when none matches or the lookup throws.
        /// </summary>
        private FaceInfo ComputeReference(HostSplitM host)
        {
            FaceInfo result = null;
            try
            {
                result = FaceInfo.GetFacesAll(host.HostModel.HostElement, host.HostModel.TLinked, ViewDetailLevel.Fine)
                    .Find(f => f.IsEqualTo(host.HostModel.SelectedFace.FaceI, _docH.Doc));
            }
            catch (System.Exception)
            {
            }

            return result;
        }
    }
}
