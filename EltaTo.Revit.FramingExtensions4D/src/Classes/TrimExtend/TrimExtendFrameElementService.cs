using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EltaTo.CommonControls.Properties;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.Geometry;
using Plane = Autodesk.Revit.DB.Plane;
using Point = System.Windows.Point;
using EltaTo.ElementUtils;
using System.Runtime.CompilerServices;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
	public class TrimExtendFrameElementService
	{
		private readonly UIDocument _uiDoc;
		private readonly bool _alwaysTrimAsInWoodTool;

		public TrimExtendFrameElementService(UIDocument uiDoc, bool alwaysTrimAsInWoodTool) : this(uiDoc)
		{
			_alwaysTrimAsInWoodTool = alwaysTrimAsInWoodTool;
		}

		public TrimExtendFrameElementService(UIDocument uiDoc)
		{
			_uiDoc = uiDoc;
		}

		/// <summary>
		/// Picks one boundary, then keeps asking for members until the pick returns null; it
		/// succeeds only if at least one member was moved, and any exception ends the loop with
		/// Failed.
		/// </summary>
		public Result PromtToTrimExtendFrameElement()
		{
			try
			{
				var extendBoundary = GetExtendBoundary();
				if (extendBoundary != null)
				{
					var atLeastOneExtended = false;
					var elementToExtend = TrimExtendCommon.GetElementToExtend(_uiDoc, out var clickedPoint);
					while (elementToExtend != null)
					{
						TrimExtend(elementToExtend, extendBoundary, clickedPoint, ref atLeastOneExtended);
						elementToExtend = TrimExtendCommon.GetElementToExtend(_uiDoc, out clickedPoint);
					}
					if (atLeastOneExtended)
					{
						return Result.Succeeded;
					}
				}
			}
			catch
			{
				// ignored
			}
			return Result.Failed;
		}

		/// <summary>
		/// Moves the clicked end of the member onto the plane through the boundary line, then
		/// writes the end-cut slopes, recalculates formulas and refreshes the view;
		/// atLeastOneExtended is set only when a new line was actually applied.
		/// </summary>
		public void TrimExtend(FamilyInstance extendElement, FamilyInstance extendTo, XYZ clickedPoint, ref bool atLeastOneExtended, bool specialCaseTrimGrider = false)
		{
			var extendLine = extendElement.GetLocationCurveLineAsCopy();
			var exendToLine = extendTo.GetLocationCurveLineAsCopy();
			var frame = extendTo.GetFramedHostObjectFromStud()?.Fv;
			var extendElementIsCurveBased = new CurveBasedFrameElementOfCurrentTool().AllowElement(extendElement);
			//If we are in roof or floor we have to ignore frame direction because extending beam is not framed , usually diagonal and extend to is wall
			if (GLOBAL_STATE.IsRoof() || (GLOBAL_STATE.IsFloor() && !GLOBAL_STATE.IsSteelTool()))
			{
				frame = null;
			}
			if (frame == null)
			{
				// The fallback frame takes Z as its normal and the member's own direction as
				// left-to-right; bottom-to-top is the negated cross product, so for a member along
				// X, X × Z = (0,-1,0) and bottom-to-top becomes (0,1,0).
				frame = new FrameVectors { Normal = XYZ.BasisZ, LeftToRight = extendLine.Direction};
				frame.BottomToTop = frame.LeftToRight.CrossProduct(frame.Normal).Negate().Normalize();
			}
			var normalForTrimExtend = frame.Normal;
			//this is improvement for trimextend we do not get normal from frame vectors but extend to line because extendElement can be aligned with extend to
			normalForTrimExtend = exendToLine.Direction.CrossProduct(extendLine.Direction).Normalize();
			// The frame normal is taken instead only when the trim-grider case is requested or the
			// shared-plane normal already matches the frame normal on either side, and never in a
			// wall.
			if (specialCaseTrimGrider || normalForTrimExtend.IsVectorsEqualAnySide(frame.Normal))
			{
				//this case is for example when we trim elements on wall face and trimmer is groudsill - horizontal element on wall :) , In this case we have to display trim on same frame
				if(!GLOBAL_STATE.IsWall()) //if wall please do trim/extend always in line direction using extendTo line direction
					normalForTrimExtend = frame.Normal;
			}
			var frameLiesOn = GetPlaneLineLiesOn(exendToLine, extendLine, normalForTrimExtend);
			// The member's line is made unbound so that the boundary plane is still hit when it
			// lies beyond either end; a null result means no hit, and then the element is left
			// untouched.
			var intersectionPoint = IntersectionUtils.CurvePlaneIntersection(extendLine.MakeLineUnbound(), frameLiesOn);
			if (intersectionPoint != null)
			{
				// The clicked point picks which end moves; juniorSeniorPart is zero when the start
				// end is moved and any other value means the end end.
				var extendedLine = extendLine.ExtendLineToPoint(intersectionPoint, clickedPoint, out var juniorSeniorPart);

				if (extendedLine != null)
				{

					// The element is unpinned before its location curve is set, because a pinned
					// element cannot be moved; curve-based members are pinned again after the
					// formulas are recalculated.
					if (extendElement.Pinned)
					{
						extendElement.Pinned = false;
					}
					extendElement.SetLocationCurveCurve(extendedLine);

					// With the steel tool, the strict-wood slope branches run unless the service
					// was built to trim as in the wood tool.
					var setSoldeStrictWood = GLOBAL_STATE.IsSteelTool() && !_alwaysTrimAsInWoodTool;

					var dataForFormulaCalculating = false;
					bool isPanelBottomPlateCase = false;
					TotalFrame totalFrame = null;
					if (extendElementIsCurveBased)
					{
						totalFrame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(extendElement);

						try
						{
							// Formula data is used only when an external horizontal additional
							// element on the frame holds this beam; any error while checking
							// counts as false.
							dataForFormulaCalculating = totalFrame?.AdditionalElementsManager?.GetAllHorizontal()?.Where(x => x.HorizontalAdditionalElementType.IsExternal()).Where(
								x => x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(extendElement.UniqueId)).Any() ?? false;
						}
						catch { /*not so impact tool just return false */ }

						//extend element is same on wall and other places but this is not true for sill incident of curtain wall, this is special case
						if (totalFrame != null && normalForTrimExtend.IsVectorsEqualAnySide(totalFrame.CommonWallFrameInfo.FrameV.Normal))
						{
							normalForTrimExtend = totalFrame.CommonWallFrameInfo.FrameV.Normal;
						}
						if (!dataForFormulaCalculating)
						{
							// Without formula data the frame is cleared, so the formula step below
							// runs with a null frame.
							totalFrame = null;//we do not wont to implement code as all other in BeamCreator and BeamAutoParameterFiller... set not to implement any code for calculating
						}
					}
					var isPlateForFormulas = extendElement.IsPlateForFormulas();
					// The && binds tighter than ||, so a member with usage "Board" counts as a
					// panel back-siding case even without the plate parameter.
					var isPanelBackSidingCase = extendElement.HasParameter(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE) && extendElement.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE) || extendElement.GetBeamUsage() == "Board";
					var specialCaseTrimGriderTrimGriderOnly = specialCaseTrimGrider;

					if (juniorSeniorPart == 0)
					{
						// The start is trimmed first against the boundary; only then are the slope
						// parameters below written, so they are the last values set on the start.
						extendElement.SetStartData(extendTo, true, false, false, false, !specialCaseTrimGrider, true); // if extend by one end, this is start but first thing is trim
						if (setSoldeStrictWood)
						{
							if (isPanelBackSidingCase)
							{
								var slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, exendToLine.Direction, normalForTrimExtend, isStoodOnEnd: true, useTrimGriderSlope: true);
								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, slope); // <- this is old  manner of using Slope_start param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
								extendElement.SetBottomSlope(0);//set bottom slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element
							}
							//special caseTrimGrider case is skipped
							else //trimgrider trimextend - this is for strict wood it is however ok for all other configurations of slopes
							{
								var xyz = exendToLine.Direction; ;
								// The boundary direction is flipped unless it already points to
								// the left-to-right side or runs along bottom-to-top, so the slope
								// gets a steady sign whichever way the boundary was drawn.
								if (!xyz.IsVectorPointingToSide(frame.LeftToRight) && !xyz.IsVectorsEqualAnySide(frame.BottomToTop))
								{
									xyz = xyz.Negate(); ;
								}

								var angleNegative = extendElement.GetSlope(xyz, frame);
								extendElement.SetBottomSlope(angleNegative);//set bottom slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element
								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, 0); // <- this is old  manner of using Slope_start param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
							}
						}
						else
						{
							if (dataForFormulaCalculating)
							{
								if (isPlateForFormulas)
								{
									var slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, exendToLine.Direction, normalForTrimExtend, isStoodOnEnd: true, useTrimGriderSlope: false, projectToTopBottomPlane: true);
									extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, slope); // <- this is old  manner of using Slope_start param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
								}
								else//kanthole
								{
									double slope = BlockingUpdater.GetStudSlopeNewWay(extendLine.Direction, extendElement.GetFacingOrientation(), exendToLine.Direction);
									extendElement.SetBottomSlope(slope);//set bottom slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element
									// The cut slope in the B plane is negated so that the cutting
									// face takes the same slope as the boundary member.
									extendElement.SetStartSlopeCuttingElementInBPlane(-AngleUtils.GetMinSlopeWithSignOnPlaneXXX(extendLine.Direction, GetHCutPlaneNormal(exendToLine, normalForTrimExtend, extendTo), extendElement.GetFacingOrientation()));

								}
							}
							else if (extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_START) || extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_START_T))
							{
								double slope;
								if (isPanelBackSidingCase)
								{
									slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, exendToLine.Direction, normalForTrimExtend, isStoodOnEnd: true, useTrimGriderSlope: true);
								}
								else
								{
									slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, exendToLine.Direction, normalForTrimExtend, isStoodOnEnd: true, useTrimGriderSlope: specialCaseTrimGrider, projectToTopBottomPlane: true);

								}
								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, slope); // <- this is old  manner of using Slope_start param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
								// The old and new start slope parameters get the same value,
								// because the updater expects both to match when both are present.
								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START_T, slope); // !!!!this is new and active manner of using Slope_start param, this is preffered way for all new code, if this parameter is not there old one will work. If both are set they both must contain same value this is to keep updater happy. Elements that does not participate in hosting get this param as default param.
							}
							else //in case someone does not have slope in element definition
							{
								double slope = BlockingUpdater.GetStudSlopeNewWay(extendLine.Direction, extendElement.GetFacingOrientation(), exendToLine.Direction);
								extendElement.SetBottomSlope(slope);//set bottom slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element

							}

							extendElement.SetStartSlopeCuttingElementInBPlane(-AngleUtils.GetMinSlopeWithSignOnPlaneXXX(extendLine.Direction, GetHCutPlaneNormal(exendToLine, normalForTrimExtend, extendTo), extendElement.GetFacingOrientation()));
						}
					}
					else
					{
						// This mirrors the start branch for the other end; unlike SetStartData, no
						// seventh argument is passed here.
						extendElement.SetEndData(extendTo, true, false, false, false, !specialCaseTrimGrider); // if extend by one end, this is start but first thing is trim
						if (setSoldeStrictWood)
						{

							if (isPanelBackSidingCase)
							{

								var slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, exendToLine.Direction, isTrimOrExtend: true, normalForTrimExtend, isStoodOnEnd: true);
								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, slope); // <- this is old  manner of using Slope_end param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
								extendElement.SetTopSlope(0);//set top slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element
							}
							//special caseTrimGrider case is skipped
							else //trimgrider trimextend - this is for strict wood it is however ok for all other configurations of slopes
							{
								var xyz = exendToLine.Direction;
								if (!xyz.IsVectorPointingToSide(frame.LeftToRight) && !xyz.IsVectorsEqualAnySide(frame.BottomToTop))
								{
									xyz = xyz.Negate(); ;
								}

								var angleNegative = extendElement.GetSlope(xyz, frame);
								extendElement.SetTopSlope(angleNegative);//set top slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element
								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, 0); // <- this is old  manner of using Slope_end param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
							}
						}
						else
						{
							if (dataForFormulaCalculating)
							{
								if (isPlateForFormulas)
								{
									var slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, exendToLine.Direction, isTrimOrExtend: true, normalForTrimExtend, isStoodOnEnd: false);
									extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, slope); // <- this is old  manner of using Slope_end param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
								}
								else//kanthole
								{
									double slope = BlockingUpdater.GetStudSlopeNewWay(extendLine.Direction, extendElement.GetFacingOrientation(), exendToLine.Direction);
									extendElement.SetTopSlope(slope);//set top slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element
									extendElement.SetEndSlopeCuttingElementInBPlane(-AngleUtils.GetMinSlopeWithSignOnPlaneXXX(extendLine.Direction, GetHCutPlaneNormal(exendToLine, normalForTrimExtend, extendTo), extendElement.GetFacingOrientation()));
								}
							}
							else if (extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_END) || extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_END_T))
							{
								double slope;
								if (isPanelBackSidingCase)
									slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, exendToLine.Direction, isTrimOrExtend: true, normalForTrimExtend, isStoodOnEnd: true);
								else
									slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, exendToLine.Direction, isTrimOrExtend: true, normalForTrimExtend, isStoodOnEnd: specialCaseTrimGriderTrimGriderOnly);

								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, slope); // <- this is old  manner of using Slope_end param is now T version used instead - this is for backwards compatibility to show old style slopes correctly. Also if .t param name is different it will be ignored
								// The old and new end slope parameters get the same value, because
								// the updater expects both to match when both are present.
								extendElement.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END_T, slope); // !!!!this is new and active manner of using Slope_end param, this is preffered way for all new code, if this parameter is not there old one will work. If both are set they both must contain same value this is to keep updater happy. Elements that does not participate in hosting get this param as default param.
							}
							else //in case someone does not have slope in element definition
							{
								double slope = BlockingUpdater.GetStudSlopeNewWay(extendLine.Direction, extendElement.GetFacingOrientation(), exendToLine.Direction);
								extendElement.SetTopSlope(slope);//set top slope parameter ignored but important to set so that we do not see that something needs update and report update element as changed - set also of override slope will fire slope update for element
							}
							extendElement.SetEndSlopeCuttingElementInBPlane(-AngleUtils.GetMinSlopeWithSignOnPlaneXXX(extendLine.Direction, GetHCutPlaneNormal(exendToLine, normalForTrimExtend, extendTo), extendElement.GetFacingOrientation()));
						}
					}


					// Only formulas for the moved end are recalculated, which keeps the other
					// end's values as they were.
					var calculateFormulasForEnds = juniorSeniorPart == 0 ? CalculateFormulasForEnds.Start : CalculateFormulasForEnds.End;

					BeamAutoParameterFiller.AutoCalculateFormulas(_uiDoc.Document, totalFrame, new List<FamilyInstance>() { extendElement }, null, calculateFormulasForEnds, false);
					if (extendElementIsCurveBased) extendElement.Pinned = true;
					atLeastOneExtended = true;
					// The view is regenerated before non-curve-based beams are cut against the
					// beams around them, so the cut sees the new geometry.
					DocumentRefreshUtils.RegenerateWithRefreshActiveView(_uiDoc);
					if (!extendElementIsCurveBased)
					{
						MultiHostCutBeamsService.CutBeamWithAroundBeams(extendElement);
					}
				}
			}
		}

		/// <summary>
		/// if there is a slope cut of element in BPlane by using this method equal slope of cutting element will be created, used for TrimExtend
		/// </summary>
		/// <param name="exendToLine"></param>
		/// <param name="linesLiesOnPlaneNormal"></param>
		/// <param name="extendTo"></param>
		/// <returns></returns>
		private static XYZ GetHCutPlaneNormal(Line exendToLine, XYZ linesLiesOnPlaneNormal, FamilyInstance extendTo)
		{
			//cut plane is aligned with extendTo element
			return extendTo.GetFacingOrientation();
		}

		public FamilyInstance GetExtendBoundary()
		{
			return GetExtendBoundary(_uiDoc);
		}

		public static FamilyInstance GetExtendBoundary(UIDocument uiDoc)
		{
			XYZ pickPoint;

			var filter = new LineBasedStrFramingFilter();

			return ElementUtils.SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, Localization.GetString("messageSelectelementToExtendTo"), out pickPoint, true) as FamilyInstance;
		}

		/// <summary>
		/// The plane passes through the start of the boundary line and is spanned by that line's
		/// direction and a vector perpendicular to it within the trim plane.
		/// </summary>
		private static Plane GetPlaneLineLiesOn(Line exendToLine, Line exendLine, XYZ frameNormal)
		{
			var perpendicularVectorToCurveUp = exendToLine.GetPerpendicularVectorToCurveUp(frameNormal); //this vector can be null!
			// When no usable perpendicular vector is found, as with diagonal members, the cross
			// product of both line directions is used so that the plane still holds the boundary
			// line.
			if (perpendicularVectorToCurveUp == null || perpendicularVectorToCurveUp.IsVectorsEqualOrZero(exendToLine.Direction) || perpendicularVectorToCurveUp.IsVectorsEqual(XYZ.Zero))
			{//this is special case for diagonal so here perp vector is 0 or random vector does not mater just to ensure that extendLine is aligned with exendTo
				perpendicularVectorToCurveUp = exendToLine.Direction.CrossProduct(exendLine.Direction).Normalize();
			}
			return Plane.CreateByOriginAndBasis(exendToLine.GetEndPoint(0), perpendicularVectorToCurveUp, exendToLine.Direction);
		}
	}
}
