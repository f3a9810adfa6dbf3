/*
 * Fills formula-driven parameters on framing members. It sorts each member into plate or stud and
 * hands it to the matching formula manager: the wood-tool managers, the general manager, or the
 * truss manager. The batch entry points first set each frame stud's rotated-180 flag from how its
 * facing lines up with the frame vectors. They then skip formula work unless the steel tool is
 * active or the frame's settings enable formulas for wood elements. The other helpers decide plate
 * or stud from the usage text, the structural usage or the category. The calculation entry points
 * catch and discard all exceptions, so a failure part-way leaves earlier members updated and later
 * ones not.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.ExtensionMethods;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FormulaManager;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing {
    public static class BeamAutoParameterFiller {
        /// <summary>
        /// Nulls and pinned members fail the property pattern and are left alone. The plate test
        /// runs before the stud test, so a member that passes both is handled as a plate. Members
        /// that pass neither are ignored. With a null frame the wood managers get a null layer
        /// width.
        /// </summary>
        public static void AutoCalculateFormulas(Element beam, TotalFrame frame, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both, bool isCurrentFrameUpdate = true) {
            try {
                if(beam is { Pinned: false }) {
                    if(BeamCreator.IsPlateForFormulas(beam)) {
                        if(GLOBAL_STATE.IsWoodTool()) {
                            // With no frame there are no tool settings to read, so V-connections
                            // are recalculated by default.
                            var isRecalculateVConnections = true;
                            if(frame != null) {
                                isRecalculateVConnections = frame.CommonWallFrameInfo.ToolsSettings.RecalculateVConnections;
                            }
                            new WoodPlateAutoFormulaManager(frame?.GetCurrentLayerWidth(), isRecalculateVConnections, frame).Calculate(beam, calculateEnds);
                        } else {
                            var autoFormulaManager = new AutoFormulaManager();
                            autoFormulaManager.CalculatePlate(beam, calculateEnds);
                        }
                        // Virtual parameters are written back to the element only when this call
                        // belongs to an update of the current frame.
                        if(isCurrentFrameUpdate) {
                            VirtualParameterFactory.Create().PersistVirtualParameters(beam);
                        }
                    } else if(BeamCreator.IsStudForFormulas(beam)) {
                        if(GLOBAL_STATE.IsWoodTool()) {
                            new WoodStudAutoFormulaManager(frame, frame?.GetCurrentLayerWidth()).Calculate(beam, calculateEnds);
                        } else {
                            var autoFormulaManager = new AutoFormulaManager();
                            autoFormulaManager.CalculateStud(beam, calculateEnds);
                        }
                        if(isCurrentFrameUpdate) {
                            VirtualParameterFactory.Create().PersistVirtualParameters(beam);
                        }
                    }
                }
            } catch {

            }
        }

        /// <summary>
        /// This is an exact, case-sensitive match. "Plate", "Brace" and "Bridging" count, but
        /// "plate" or "Top Plate" do not.
        /// </summary>
        public static bool IsPlate(Element beam) {
            var usage = beam.GetBeamUsage();
            return usage == "Plate" || usage == "Brace" || usage == "Bridging";
        }

        public static bool IsStud(Element beam) {
            var usage = beam.GetBeamUsage();
            return usage == "Stud";
        }

        /// <summary>
        /// This is a case-insensitive substring test, so "Top Plate" or "RIM JOIST 2x10" count as
        /// plates. A truss chord counts as a plate whatever its usage says.
        /// </summary>
        public static bool IsPlateByContains(Element beam) {
            var stringUsage = beam.GetBeamUsage().ToLower();
            if(beam is FamilyInstance fi && fi.StructuralUsage == StructuralInstanceUsage.TrussChord) {
                return true;
            }

            return stringUsage.Contains("plate") ||
                   stringUsage.Contains("brace") ||
                   stringUsage.Contains("bridging") ||
                   stringUsage.Contains("rim joist") ||
                   stringUsage.Contains("girder") ||
                   stringUsage.Contains("board");
        }

        /// <summary>
        /// A truss web is always a stud. "joist" counts only without "rim joist": "Floor Joist" is
        /// a stud, while "Rim Joist" is not and falls to the plate test instead.
        /// </summary>
        public static bool IsStudByContains(Element beam) {
            if(beam is FamilyInstance fi && fi.StructuralUsage == StructuralInstanceUsage.TrussWeb) {
                return true;
            }
            var stringUsage = beam.GetBeamUsage().ToLower();
            return stringUsage.Contains("stud") ||
                   (!stringUsage.Contains("rim joist") &&
                   stringUsage.Contains("joist")) ||
                   stringUsage.Contains("column") ||
                   stringUsage.Contains("post");
        }

        /// <summary>
        /// The "Usage" parameter is read from the instance or its type and must match "Plate" or
        /// "Stud" exactly. Any other value does nothing, and both ends are always calculated.
        /// </summary>
        public static void AutoCalculateFormulasTruss(Element beam) {
            try {
                if(beam != null) {
                    switch(ParameterUtilsAc.GetParameterValueInstaceOrTypeAsStringNotNullable(beam, "Usage")) {
                        case "Plate": {
                            var autoFormulaManager = new AutoFormulaManagerTruss();
                            autoFormulaManager.CalculatePlate(beam, CalculateFormulasForEnds.Both);
                            break;
                        }
                        case "Stud": {
                            var autoFormulaManager = new AutoFormulaManagerTruss();
                            autoFormulaManager.CalculateStud(beam, CalculateFormulasForEnds.Both);
                            break;
                        }
                    }
                }
            } catch {

            }
        }

        /// <summary>
        /// The frame's start-to-end direction is passed as the left-to-right direction for the
        /// batch overload below.
        /// </summary>
        internal static void AutoCalculateFormulas(TotalFrame totalWallFrame, Document doc) {
            try {
                var beams = totalWallFrame.GetAllFrameBeams(doc, true);
                AutoCalculateFormulas(doc, totalWallFrame,
                    beams,
                    totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
            } catch {

            }
        }

        /// <summary>
        /// Rotation flags are set before the formula gate, so they are updated even when formulas
        /// are disabled. Each beam is then calculated with the given ends and persists its virtual
        /// parameters.
        /// </summary>
        public static void AutoCalculateFormulas(Document doc, TotalFrame frame, List<FamilyInstance> beams,
                                                 XYZ frameLeftToRightDir,
                                                 CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both, bool setStudRotated = true) {
            try {
                if(setStudRotated) {
                    SetStudRotated(beams, frame, doc);
                }

                // The steel tool always proceeds. Otherwise the setting must be exactly true, and
                // a null frame or any null link in the settings chain stops here.
                if(!GLOBAL_STATE.IsSteelTool() && frame?.CommonWallFrameInfo?.ToolsSettings?.EnableFormulasForWoodElements != true) {
                    return;
                }

                foreach(var beam in beams) {
                    AutoCalculateFormulas(beam, frame, calculateEnds);
                }
            } catch {

            }
        }

        /// <summary>
        /// Changes the direction of plates and studs vectors according to opt. params
        /// </summary>
        /// <param name="beams"></param>
        /// <param name="frame"></param>
        /// <param name="doc"></param>
        private static void SetStudRotated(List<FamilyInstance> beams, TotalFrame frame, Document doc) {
            try {
                // В новых семействах есть относительные параметры поворота (Rotate180, RotateStud180),
                // поворот осуществляется внутри семейства,
                // и автоматический поворот здесь не требуется
                if(BeamCreator.SetRotate180ParameterFromCustomJoins) {
                    return;
                }
                // A null frame throws here and the exception is caught, so no flags change.
                var frameVectors = frame.CommonWallFrameInfo.FrameV;
                var wallRotated180 = frame.Get180();

                // Every stud type is taken except the bracing, bracing-group and horizontal or
                // vertical additional-element types, which keep their own flags.
                var generatedBeamTypes = Enum.GetValues(typeof(StudType))
                                             .Cast<StudType>()
                                             .ToList();
                generatedBeamTypes.RemoveAll(x => x is StudType.BracingStud or
                                                  StudType.BracingGroupStud or
                                                  StudType.HorAdditionalElementStud or
                                                  StudType.VerAdditionalElementStud);
                var frameStuds = frame.GetBeams(doc, generatedBeamTypes);

                // Plates whose location curve runs along the bottom-to-top axis are set aside so
                // they are not treated as studs below.
                var verticalPlateBeams = frame.GetAllTopBottomPlateBeams(doc)
                                              .Where(x => LocationUtils.GetVectorOfElementLocationCurve(x).IsVectorsEqualAnySide(frameVectors.BottomToTop))
                                              .ToList();
                // These are studs facing along the left-to-right axis, in either direction.
                var studs = frameStuds
                            .Where(x => verticalPlateBeams.All(vp => x.Id != vp.Id))
                            .ToList()
                            .FindAll(x => x.FacingOrientation.IsVectorsEqualAnySide(frameVectors.LeftToRight));

                var rotated = new List<FamilyInstance>();
                // Which direction counts as rotated depends on the wall's 180 flag. With an
                // unrotated wall, studs facing +LeftToRight are flagged; with a rotated wall,
                // those facing -LeftToRight are.
                if(!wallRotated180) {
                    rotated = studs.FindAll(x => x.FacingOrientation.IsVectorsEqual(frameVectors.LeftToRight));
                } else {
                    rotated = studs.FindAll(x => x.FacingOrientation.IsVectorsEqual(frameVectors.LeftToRight.Negate()));
                }
                rotated.ForEach(x => BeamCreator.SetIsRotated180(x, true));
                // The remaining side-facing studs are set to false explicitly, so a flag left over
                // from an earlier run is cleared.
                studs.FindAll(x => rotated.All(y => y.Id != x.Id)).ForEach(z => BeamCreator.SetIsRotated180(z, false));

                // Studs facing along the normal axis are handled separately. Those facing exactly
                // along Normal are flagged rotated and those facing the opposite way are reset.
                var rotatedToExternalInternal = frameStuds.FindAll(x => x.FacingOrientation.IsVectorsEqualAnySide(frameVectors.Normal));

                var rotatedToExternalInternalRotated180 = rotatedToExternalInternal
                                                          .FindAll(x => x.FacingOrientation.IsVectorsEqual(frameVectors.Normal));

                rotatedToExternalInternalRotated180.ForEach(x => BeamCreator.SetIsRotated180(x, true));

                rotatedToExternalInternal.Where(x => rotatedToExternalInternalRotated180.All(r => r.Id != x.Id))
                                         .ForEachExt(x => BeamCreator.SetIsRotated180(x, false));

                //this fix orientation for alternative diagonal studs 

                var diagonalStuds = frameStuds
                                    .FindAll(x => studs.All(stud => stud.Id != x.Id)
                                                  && rotatedToExternalInternal.All(external => external.Id != x.Id)
                                                  && verticalPlateBeams.All(vp => vp.Id != x.Id));
                // Studs left over, not side-facing, not normal-facing and not vertical plates, are
                // judged against a reference vector. That vector points downward by default and
                // upward under the wood tool.
                var plateRotated180Vector = frameVectors.BottomToTop.Negate();
                if(GLOBAL_STATE.IsWoodTool()) {
                    plateRotated180Vector = plateRotated180Vector.Negate();
                }
                // This uses a pointing-to-side test rather than the equality tests above.
                var rotatedPlates = diagonalStuds.FindAll(plate => plate.FacingOrientation.IsVectorPointingToSide(plateRotated180Vector));

                rotatedPlates.ForEach(x => BeamCreator.SetIsRotated180(x, true));
                // As before, the leftover studs not matched are reset to false.
                diagonalStuds.FindAll(x => rotatedPlates.All(y => y.Id != x.Id)).ForEach(z => BeamCreator.SetIsRotated180(z, false));
            } catch {

            }
        }

        /// <summary>
        /// A single element is wrapped in a list and sent through the list overload.
        /// </summary>
        internal static void AutoCalculateFormulasIfNeeded(FamilyInstance additionalElement, XYZ frameStartToEndDir, TotalFrame frame, Document doc) {
            try {
                AutoCalculateFormulasIfNeeded(new List<FamilyInstance>() {
                    additionalElement,
                }, frameStartToEndDir, frame, doc);
            } catch {
            }
        }

        /// <summary>
        /// The first element's document is regenerated before the calculation so the formulas see
        /// current geometry, and again after so the new values take effect. An empty list throws on
        /// First() and is caught, and nothing happens.
        /// </summary>
        internal static void AutoCalculateFormulasIfNeeded(List<FamilyInstance> additionalElements, XYZ frameStartToEndDir, TotalFrame frame, Document doc) {
            try {
                additionalElements.First().Document.RegenerateDocument();
                AutoCalculateFormulas(doc, frame,
                    additionalElements,
                    frameStartToEndDir
                );
                additionalElements.First().Document.RegenerateDocument();
            } catch {
            }
        }

        /// <summary>
        /// A member with empty or whitespace-only usage is treated as a stud.
        /// </summary>
        public static bool IsStudByContainsOrEmptyUsage(Element element) {
            return IsStudByContainsOrColumn(element) || string.IsNullOrWhiteSpace(element.GetBeamUsage());
        }

        /// <summary>
        /// A column by structural usage, a member in the structural-columns category, or any
        /// stud-like usage text all count. For example, a structural-columns instance whose usage
        /// is "Beam" still returns true through the category check.
        /// </summary>
        public static bool IsStudByContainsOrColumn(Element element) {
            if(element is FamilyInstance { StructuralUsage: StructuralInstanceUsage.Column }) {
                return true;
            }

            if(!IsStudByContains(element) && element?.Category?.Id.IntOrLong() == (long) BuiltInCategory.OST_StructuralColumns) {
                return true;
            }
            return IsStudByContains(element);
        }
    }
}
