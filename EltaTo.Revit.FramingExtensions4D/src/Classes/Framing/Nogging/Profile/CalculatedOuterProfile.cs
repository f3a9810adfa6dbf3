/*
 * Projects a wall frame's outer profile (side wall ends, top, bottom, studs, openings and
 * horizontals) onto a profile plane, then finds where horizontal members cross vertical ones. The
 * constructor does all the building: it fills the side, top, bottom and vertical lists, trims each
 * side curve to the nearest top and bottom curve, and can add split studs. Trimming also rewrites
 * the top or bottom curve it meets, so every later query sees those edited curves. The query
 * methods intersect a horizontal curve with lengthened beam location lines and sort the points
 * from frame start to end. GetLowestPoint and GetHighestPoint rewrite the "zero" lists in place
 * before reading them, and nearly every step swallows exceptions, so failures give partial or
 * empty lists or XYZ.Zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile
{
	/// <summary>
	/// Object that is only used for calculating profile and is not referenced anywhere else
	/// </summary>
	public class CalculatedOuterProfile
	{
		/// <summary>
		/// Default ordering direction for every comparer in this class; GetIntersections falls back
		/// to it only when no sortDir is passed.
		/// </summary>
		private readonly XYZ _frameStartToEndDir = null;
		private readonly Document _doc;
		/// <summary>
		/// Wall-end curves built in the constructor, one entry per curve returned for each end
		/// segment; their C is later trimmed to Top and Bottom.
		/// </summary>
		private readonly List<CurveAndVerticalSegment> _side = new List<CurveAndVerticalSegment>();
		/// <summary>
		/// Built with the final flag true and with no element or lengthen data; read only by
		/// GetLowestPoint and GetHighestPoint, and rewritten in place by CloseLines there.
		/// </summary>
		private readonly List<CurveAndBottomProfileSegment> _bottomZero = new List<CurveAndBottomProfileSegment>();
		private readonly List<CurveAndTopProfileSegment> _topZero = new List<CurveAndTopProfileSegment>();

		//These studs are also used for getting vertical intersections
		private readonly List<CurveAndVerticalSegment> _splitStuds = new List<CurveAndVerticalSegment>();

		/// <summary>
		/// Holds ridge studs, vertical studs and opening verticals, plus the horizontal and opening
		/// segments that the constructor appends after side trimming.
		/// </summary>
		public List<CurveAndVerticalSegment> VerticalAndOpenings { get; } = new List<CurveAndVerticalSegment>();
		/// <summary>
		/// When a side curve is trimmed, ShorthenLengthenTo may replace C on the entry closest to
		/// that side's upper end.
		/// </summary>
		public List<CurveAndTopProfileSegment> Top { get; } = new List<CurveAndTopProfileSegment>();
		public List<CurveAndBottomProfileSegment> Bottom { get; } = new List<CurveAndBottomProfileSegment>();

		/// <summary>
		/// Half a unit added at each end of a beam line before intersecting, in Revit internal
		/// units (feet); other queries use 0.1 or 1.5 instead.
		/// </summary>
		private double _standardLengthenDistance = 0.5;

		/// <summary>
		/// Work runs in a fixed order: sides, bottom, top, verticals, zero profiles, side trimming,
		/// horizontals, then split studs. All of it is inside one try, so an exception stops the
		/// build and leaves every later list empty.
		/// </summary>
		public CalculatedOuterProfile(OuterProfile profile, WallFramingManager frameManager,
			Document doc,
			XYZ frameStartToEndDir,
			TotalFrame frame, FrameDatumPlane profilePlane,NoggingBridgingMode applyBridging,
			bool takeAllWallEndStudsX=false,
			bool includeSplitedStuds=false,
			bool isSecondaryStudSystem=false,
			Predicate<EndFrameSegment> shouldBeToExternalWallEndStud = null)
		{
			_frameStartToEndDir = frameStartToEndDir;
			_doc = doc;

			try
			{
				if (profile.SideProfile.Count >0)
				{
					//Collect segment filter data
					foreach (EndFrameSegment wallEndSeg in profile.SideProfile)
					{
						//Should low, high and mid level wall ends include a potential bridge stud for connecting
						//nogginggs to the side stud
						//Good for where wall is split by stud studs
						bool takeAllWallEndStuds =
							(applyBridging == NoggingBridgingMode.Short && wallEndSeg.ConnectionConfig.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud == true) ||
							takeAllWallEndStudsX;

						// The predicate is asked only when neither the bridging rule nor
						// takeAllWallEndStudsX has already set the flag, so it can switch the flag
						// on but never off.
						if (!takeAllWallEndStuds && shouldBeToExternalWallEndStud!=null)
						{
							takeAllWallEndStuds = shouldBeToExternalWallEndStud(wallEndSeg);
						}

						// Each returned item pairs a curve with the beam it came from, which may
						// be null; each is projected onto the plane before use.
						var sidesEndCurves =
							TotalFrame.GetSideSegmentLineForNogingsNoBeams(profilePlane, wallEndSeg, doc,
								frameStartToEndDir, frame,
								takeAllWallEndStuds);

						foreach (var VARIABLE in sidesEndCurves)
						{
							var profileCurve = ProjectCurveOnCenterPlane(profilePlane, VARIABLE);
							CurveAndVerticalSegment cvs;

							// With several curves for one wall end and a known beam, each curve
							// gets its own VerticalFrameSegment whose FramingBeamsManager wraps
							// just that beam, rather than sharing wallEndSeg.
							if (sidesEndCurves.Count > 1 && profileCurve.Item2!=null)
							{
								var beamStudSeg = new VerticalFrameSegment(profileCurve.Item1, 1,wallEndSeg.Side)
								{
									ProfileCurve =
										{
											FramingBeamsMngr = new FramingBeamsManager(
												new FramingBeam(profileCurve.Item2, ""))
										},
								};
								cvs = new CurveAndVerticalSegment(profileCurve.Item1,
									beamStudSeg, profileCurve.Item2, null, null);
							}
							else
							{
								cvs = new CurveAndVerticalSegment(profileCurve.Item1, wallEndSeg,
									profileCurve.Item2, null, null);
							}

							// Every side entry, split or not, records the wall end's JoinType
							// under the key "FrameEndType".
							cvs.SetSetting("FrameEndType",wallEndSeg.JoinType);
							_side.Add(cvs);
						}
					}

					
				}

				// Uses the final flag false and captures the bottom element and its EndLengthen;
				// the same segments are computed again further down with true for _bottomZero.
				foreach (ProfileSegment bottomSeg in profile.BottomProfile)
				{
					var topSeg = TotalFrame.GetBottomSegmentLineForNoggingsNoBeams(out Element bottomElem,out EndLengthen bottomRelativeLength,
						frameManager, doc, bottomSeg,
						frame, profilePlane, false);

					Bottom.Add(new CurveAndBottomProfileSegment(topSeg, bottomSeg, bottomElem,bottomRelativeLength));
				}

				foreach (ProfileSegment topSeg in profile.TopProfile)
				{
					var topSegment = TotalFrame.GetTopSegmentLineForNoggingsNoBeams(frameManager, out var topBeam,out var topRelativeLength,
						doc, topSeg,
						frame, profilePlane, false);

					Top.Add(new CurveAndTopProfileSegment(topSegment, topSeg,topBeam,topRelativeLength));
				}

				foreach (CurveAndVerticalSegment v in profile.VerticalsAndOpenings)
				{
					// Ridge and vertical studs may yield several curves each; every curve becomes
					// its own projected entry that shares v.Seg and the opening uids. The two
					// branches do the same work.
					if (v.Seg.TMP_TAG2 == StudType.RidgeStud.ToString())
					{
						var studCurves = TotalFrame.GetStudLineForNogingsNoBeams(v.Seg, doc, frame,profilePlane);

						foreach (var studCrv in studCurves)
						{
						    var curve = ProjectCurveOnCenterPlane(profilePlane, studCrv);
							VerticalAndOpenings.Add(new CurveAndVerticalSegment(curve.Item1,
								v.Seg, v,curve.Item2,v.OpeningUid,v.JoinedOpeningUid));
						}

						continue;
					}
					if (v.Seg.TMP_TAG2 == StudType.VerticalStud.ToString())
					{
						//v is CurveAndVerticalSegment
						var studCurves = TotalFrame.GetStudLineForNogingsNoBeams(v.Seg, doc, frame, profilePlane);

						foreach (var studCrv in studCurves)
						{
							var curve = ProjectCurveOnCenterPlane(profilePlane, studCrv);

							VerticalAndOpenings.Add(new CurveAndVerticalSegment(curve.Item1,
								v.Seg, v,curve.Item2,v.OpeningUid,v.JoinedOpeningUid));
						}

						continue;
					}
					// Any other segment yields one line. Here the projection is applied directly,
					// without the fallback to the unprojected curve that ProjectCurveOnCenterPlane
					// has.
					var line = TotalFrame.GetVerticalAndOpeningSegmentLineForNogingsNoBeams(out var elem, v.Seg, v,
						doc, frame, profilePlane, false,false);

					if (profilePlane!=null)
					{
						line = profilePlane.PushCurveOnPlane(line, false);
					}

					VerticalAndOpenings.Add(new CurveAndVerticalSegment(line, v.Seg, v,elem, v.OpeningUid,v.JoinedOpeningUid));
				}

				// A second overload without out parameters, called with true, so these entries
				// carry null element and null lengthen data.
				foreach (var bottomSeg in profile.BottomProfile)
				{
					_bottomZero.Add(new CurveAndBottomProfileSegment(
						TotalFrame.GetBottomSegmentLineForNoggingsNoBeams(frameManager,
							doc, bottomSeg, frame, profilePlane, true), bottomSeg,null,null));
				}

				foreach (var topSeg in profile.TopProfile)
				{
					_topZero.Add(new CurveAndTopProfileSegment(
						TotalFrame.GetTopSegmentLineForNoggingsNoBeams(frameManager,
							doc, topSeg, frame, profilePlane, true), topSeg,null,null));
				}

				// Works on a reversed copy, so the last wall end is trimmed first. Order matters:
				// each call also cuts the matched Top or Bottom curve at the meeting point, and
				// later sides see that edited curve. Each side is trimmed to the top (moving end
				// 1) and then to the bottom (moving end 0).
				try
				{
					var sideList = _side.ToList();
					sideList.Reverse();

					foreach (var seg in sideList)
					{
						//Shorthen/Lengthnen to top profile
						seg.C = ShorthenLengthenTo(seg.C, Top, false);

						//Shorthen/Lengthnen to bottom profile
						seg.C = ShorthenLengthenTo(seg.C, Bottom, true);
					}
				}
				catch
				{
					// ignored
				}

				// Appended after trimming, with no PushCurveOnPlane step. The last argument,
				// isSecondaryStudSystem, is passed only for these horizontal segments.
				foreach (var hor in profile.HorizontalsAndOpenings)
				{
					var noggingCrv = TotalFrame.GetVerticalAndOpeningSegmentLineForNogingsNoBeams(out var element,
						hor.Seg,hor, doc, frame,profilePlane,true,isSecondaryStudSystem );

					VerticalAndOpenings.Add(new CurveAndVerticalSegment(noggingCrv, hor.Seg,element,hor.OpeningUid,null));
				}

				// Each beam of every nogging in Noggings2 becomes a left-side VerticalFrameSegment
				// that uses the nogging's FramingBeamsMngr and the beam's unprojected location
				// curve.
				if (includeSplitedStuds)
				{
					//I think this is that weird case where
					// 1. horizontal is generated, for example header header
					// 2. Wall end direction is not correct- unaligned with proper leftSide logic -> this causes intersection of first noggings and side studs in totalwall frame
					// 3. So the solution is not use wall endstuds approach but just use the side splited studs

					try
					{
						foreach (HorizontalFrameSegment vns in frame.VerticalFreeNoggingManager.Noggings2)
						{
							foreach (FamilyInstance beam in vns.GetAllBeams(doc))
							{
								//Create needed input data

								var crv = beam.GetLocationCurveCurve();
								var seg = new VerticalFrameSegment(crv, 0, FrameSide.Left);
								seg.ProfileCurve.FramingBeamsMngr = vns.ProfileCurve.FramingBeamsMngr;

								_splitStuds.Add(new CurveAndVerticalSegment(crv, seg, beam, null,null));
							}
						}
					}
					catch
					{
						// ignored
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Returns a new tuple with the pushed curve and the same beam. If the plane is null or
		/// PushCurveOnPlane gives null, the input tuple is returned unchanged.
		/// </summary>
		private static Tuple<Curve, FamilyInstance> ProjectCurveOnCenterPlane(FrameDatumPlane profilePlane,
			Tuple<Curve, FamilyInstance> curve)
		{
			var curveToTest = curve.Item1;

			if (profilePlane != null)
			{
				curveToTest = profilePlane.PushCurveOnPlane(curveToTest, false);
				if (curveToTest!= null)
				{
					return new Tuple<Curve, FamilyInstance>(curveToTest, curve.Item2);
				}
			}

			return curve;
		}

		/// <summary>
		/// Takes the first crossing of intersectionCurve with each side, top and bottom curve, and
		/// with VerticalAndOpenings when includeOpenings is set. The projected profile curves are
		/// used as they are, not lengthened beam lines. all is assigned only after both sorts, so
		/// any exception returns an empty list rather than a partial one.
		/// </summary>
		public List<CurveAndSegmentInfo> GetIntersections(
			Curve intersectionCurve,
			bool includeOpenings,
            XYZ sortDir = null,FrameDatumPlane datumPlane=null)
		{
			var all = new List<CurveAndSegmentInfo>();

			try
			{
				var intersectionsWithPoints = new List<Tuple<XYZ, CurveAndSegmentInfo>>();

				foreach (var seg in _side)
				{
					var intersectPoint = seg.C.GetIntersectPointFirst(intersectionCurve);
					if (intersectPoint != null)
					{
						intersectionsWithPoints.Add(new Tuple<XYZ, CurveAndSegmentInfo>(intersectPoint,
							new CurveAndSegmentInfo(seg, new SegmentInfo(seg.Seg, null), intersectPoint,seg.ElementUsedToGenerateCurve,null,null)));
					}
				}

				foreach (var seg in Top)
				{
					// Top and bottom segments parallel to the query line are skipped; side and
					// opening curves get no such check.
					if (LineUtils.IsLinesParallel(intersectionCurve as Line, seg.C as Line))
						continue;

					var intersectPoint = seg.C.GetIntersectPointFirst(intersectionCurve);
					if (intersectPoint != null)
					{
						// Top and bottom infos are built from the profile curve, UID and TMP_TAG.
						// Sides pass the segment with a null tag, and openings add their Tag and
						// both opening uids.
						intersectionsWithPoints.Add(new Tuple<XYZ, CurveAndSegmentInfo>(intersectPoint,
							new CurveAndSegmentInfo(seg, new SegmentInfo(seg.Seg.ProfileCurve, seg.Seg.UID, seg.Seg.TMP_TAG), intersectPoint,seg.ElementUsedToGenerateCurve,null,null)));
					}
				}

				foreach (var seg in Bottom)
				{
					if (LineUtils.IsLinesParallel(intersectionCurve as Line, seg.C as Line))
						continue;

					var intersectPoint = seg.C.GetIntersectPointFirst(intersectionCurve);

					if (intersectPoint != null)
					{
						intersectionsWithPoints.Add(new Tuple<XYZ, CurveAndSegmentInfo>(intersectPoint,
							new CurveAndSegmentInfo(seg, new SegmentInfo(seg.Seg.ProfileCurve, seg.Seg.UID, seg.Seg.TMP_TAG), intersectPoint,seg.ElementUsedToGenerateCurve,null,null)));
				
					}
				}

				if (includeOpenings)
				{
					foreach (var seg in VerticalAndOpenings)
					{
						var intersection = seg.C.GetIntersectPointFirst(intersectionCurve);

						if (intersection != null)
						{
							intersectionsWithPoints.Add(new Tuple<XYZ, CurveAndSegmentInfo>(intersection,
								new CurveAndSegmentInfo(seg, new SegmentInfo(seg.Seg, seg.Tag), intersection,seg.ElementUsedToGenerateCurve,seg.OpeningUid,seg.JoinedOpeningUid)));
						}
					}
				}

				if (sortDir == null) sortDir = _frameStartToEndDir;

				var xyzDirComparer =
					new TupleXYZCurveAndSegmentInfoByDirectionComparer(sortDir, _doc);

				intersectionsWithPoints.Sort(xyzDirComparer);

				// For an arc frame the second sort, by the arc comparer, sets the final order,
				// replacing the straight-direction order.
				if (datumPlane!=null && datumPlane.CurrentArc!=null)
				{
					var xyzDirComparer2 =
						new TupleXYZCurveAndSegmentInfoByArcComparer(datumPlane.CurrentArc, sortDir, _doc);

					intersectionsWithPoints.Sort(xyzDirComparer2);
				}

				all = intersectionsWithPoints.Select(x => x.Item2).ToList();

			}
			catch
			{
				// ignored
			}

			return all;
		}

		/// <summary>
		/// Draws through GLOBAL_SETTINGS.DocumentStatic rather than _doc. Split studs and the zero
		/// lists are not drawn.
		/// </summary>
		public void Draw()
		{
			try
			{
				foreach (var d in _side)
				{
					GLOBAL_SETTINGS.DocumentStatic.DrawCurve(d.C);
				}

				foreach (var d in Top)
				{
					GLOBAL_SETTINGS.DocumentStatic.DrawCurve(d.C);
				}

				foreach (var d in Bottom)
				{
					GLOBAL_SETTINGS.DocumentStatic.DrawCurve(d.C);
				}


				foreach (var d in VerticalAndOpenings)
				{
					GLOBAL_SETTINGS.DocumentStatic.DrawCurve(d.C);
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// For each Top entry, intersects its curve with the first beam line of each side,
		/// lengthened 0.5 at both ends, then with studs and split studs. For example, a side beam
		/// from z=0 to z=2.4 becomes -0.5 to 2.9, so a top line just above the beam's end still
		/// meets it. Each entry is added before its points are found.
		/// </summary>
		public List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetTopIntersections()
		{
			var all = new List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();

			try
			{
				var xyzDirComparer = new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				foreach (var top in Top)
				{
					var topCollected =
						new Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>(
							top, new List<Tuple<XYZ, CurveAndVerticalSegment>>());

					all.Add(topCollected);

					foreach (var side in _side)
					{
						try
						{
							// Uses the side segment's actual beam rather than the projected
							// side.C; a side whose lookup throws is skipped on its own.
							var topCurve = side.Seg.GetAllBeams(_doc).FirstOrDefault().GetLocationCurveCurve();
							topCurve =
								CurveUtils.LengthenLine(topCurve as Line, _standardLengthenDistance, _standardLengthenDistance);
							var intersection = top.C.GetIntersectPointFirst(topCurve);

							if (intersection != null)
								topCollected.Item2.Add(new Tuple<XYZ, CurveAndVerticalSegment>(intersection, side));
						}
						catch
						{
							// ignored
						}
					}

					// Default flags, so verticals are also lengthened by
					// _standardLengthenDistance.
					GetVerticalIntersections(top.C, topCollected.Item2);

					topCollected.Item2.Sort(xyzDirComparer);
				}
			}
			catch
			{
				// ignored
			}

			return all;
		}
		/// <summary>
		/// Ignores Top and builds its own list from each top cover plate segment's beams returned
		/// by GetSegmentMostTopBeam, skipping nulls. Each beam's curve is paired with the segment's
		/// CurveFacePlane.
		/// </summary>
		public List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>
			GetTopCoverIntersections(TotalFrame frame,Document doc)
		{
			var all =
				new List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();

			try
			{
				var mostTopBeams = new List<CurveAndTopProfileSegment>();

				foreach (var opCoverSeg in frame.GetTopCoverPlateSegments())
				{
					foreach (var topBeam in TotalFrameUtils.GetSegmentMostTopBeam(doc,opCoverSeg))
					{
						if(topBeam==null)
							continue;

						mostTopBeams.Add(new CurveAndTopProfileSegment(topBeam.GetLocationCurveCurve(),
							opCoverSeg,topBeam,opCoverSeg.CurveFacePlane));
					}
				}

				// Cover beams can sit farther from stud ends, so sides here are lengthened 1.5 at
				// each end instead of 0.5.
				var lengthenDistance = 1.5;

				var xyzDirComparer =
					new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				foreach (var top in mostTopBeams)
				{
					var topCollected =
						new Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>(
							top, new List<Tuple<XYZ, CurveAndVerticalSegment>>());

					all.Add(topCollected);

					foreach (var side in _side)
					{
						try
						{
							var sideCurve = side.Seg.GetAllBeams(_doc).FirstOrDefault().GetLocationCurveCurve();

							sideCurve = CurveUtils.LengthenLine(sideCurve as Line, lengthenDistance, lengthenDistance);

							var intersection = top.C.GetIntersectPointFirst(sideCurve);

							if (intersection != null)
								topCollected.Item2.Add(new Tuple<XYZ, CurveAndVerticalSegment>(intersection, side));
						}
						catch
						{
							// ignored
						}
					}


					// headerLogic is false and lengthenBiggerDistance is true, so the verticals
					// are lengthened 1.5 as well.
					GetVerticalIntersections(top.C, topCollected.Item2,false,true);

					topCollected.Item2.Sort(xyzDirComparer);
				}
			}
			catch
			{
				// ignored
			}

			return all;
		}



		/// <summary>
		/// Same as GetTopCoverIntersections but over bottom pad segments; each pad's beams also
		/// come from TotalFrameUtils.GetSegmentMostTopBeam, and 1.5 is used for sides and
		/// verticals.
		/// </summary>
		public List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>
			GetBottomPadIntersections(TotalFrame frame,Document doc)
		{
			var all = new List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();

			try
			{
				var mostBottomBeams = new List<CurveAndBottomProfileSegment>();

				foreach (var opCoverSeg in frame.GetBottomPadSegments())
				{
					foreach (var beam in TotalFrameUtils.GetSegmentMostTopBeam(doc,opCoverSeg))
					{
						if(beam==null)
							continue;

						mostBottomBeams.Add(new CurveAndBottomProfileSegment(beam.GetLocationCurveCurve(),
							opCoverSeg,beam,
							opCoverSeg.CurveFacePlane));
					}
				}

				var lengthenDistance = 1.5;

				var xyzDirComparer =
					new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				foreach (var top in mostBottomBeams)
				{
					var topCollected =
						new Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>(
							top, new List<Tuple<XYZ, CurveAndVerticalSegment>>());

					all.Add(topCollected);

					foreach (var side in _side)
					{
						try
						{
							var sideCurve = side.Seg.GetAllBeams(_doc).FirstOrDefault().GetLocationCurveCurve();

							sideCurve = CurveUtils.LengthenLine(sideCurve as Line, lengthenDistance, lengthenDistance);

							var intersection = top.C.GetIntersectPointFirst(sideCurve);

							if (intersection != null)
								topCollected.Item2.Add(new Tuple<XYZ, CurveAndVerticalSegment>(intersection, side));
						}
						catch
						{
							// ignored
						}
					}


					GetVerticalIntersections(top.C, topCollected.Item2,false,true);

					topCollected.Item2.Sort(xyzDirComparer);
				}
			}
			catch
			{
				// ignored
			}

			return all;
		}

		/// <summary>
		/// Checks VerticalAndOpenings and then _splitStuds with the same flags, adding to one list;
		/// callers sort afterwards, so the order of adding does not matter.
		/// </summary>
		private void GetVerticalIntersections(Curve intersectCurve,List<Tuple<XYZ, CurveAndVerticalSegment>> intersections,
			bool getMostTopBeam=false,
			bool lengthenBiggerDistance=false,
			bool headerLogic=false)
		{
			GetVerticalIntersections(VerticalAndOpenings,intersectCurve,intersections,getMostTopBeam,lengthenBiggerDistance,headerLogic);
			GetVerticalIntersections(_splitStuds,intersectCurve,intersections,getMostTopBeam,lengthenBiggerDistance,headerLogic);
		}

		/// <summary>
		/// Extends each segment's first beam line at both ends. With headerLogic: getMostTopBeam
		/// gives 0.5, otherwise lengthenBiggerDistance gives 1.5 and neither gives 0.1. Without
		/// headerLogic: lengthenBiggerDistance gives 1.5, else getMostTopBeam gives 0.1, else 0.5.
		/// For example, (true, false) turns a 2.4 stud into a 2.6 line.
		/// </summary>
		private void GetVerticalIntersections(List<CurveAndVerticalSegment> verticalSegments, Curve intersectCurve, List<Tuple<XYZ, CurveAndVerticalSegment>> intersections,
			bool getMostTopBeam=false,
			bool lengthenBiggerDistance=false,
			bool headerLogic=false)
		{
			foreach (var opening in verticalSegments)
			{
				// An exception for one segment skips only that segment; the rest are still tested.
				try
				{
					var intersectionCurve = opening.Seg.GetAllBeams(_doc).FirstOrDefault().GetLocationCurveCurve();

					if (headerLogic)
					{
						if (lengthenBiggerDistance)
						{
							intersectionCurve = getMostTopBeam
								? CurveUtils.LengthenLine(intersectionCurve as Line, _standardLengthenDistance, _standardLengthenDistance)
								: CurveUtils.LengthenLine(intersectionCurve as Line, 1.5, 1.5);
						}
						else
						{
							intersectionCurve = getMostTopBeam
								? CurveUtils.LengthenLine(intersectionCurve as Line, _standardLengthenDistance, _standardLengthenDistance)
								: CurveUtils.LengthenLine(intersectionCurve as Line, 0.1, 0.1);
						}
					}
					else
					{
						if (lengthenBiggerDistance)
						{
							intersectionCurve = CurveUtils.LengthenLine(intersectionCurve as Line, 1.5, 1.5);
						}
						else if (getMostTopBeam)
						{
							intersectionCurve = CurveUtils.LengthenLine(intersectionCurve as Line, 0.1, 0.1);
						}
						else
						{
							intersectionCurve = CurveUtils.LengthenLine(intersectionCurve as Line, _standardLengthenDistance, _standardLengthenDistance);
						}
					}


					var intersection = intersectCurve.GetIntersectPointFirst(intersectionCurve);

					if (intersection != null)
					{
						intersections.Add(new Tuple<XYZ, CurveAndVerticalSegment>(intersection, opening));
					}
				}
				catch
				{
					// ignored
				}
			}
		}

		/// <summary>
		/// Two passes share one result list. Sills come first, then the segments of each opening
		/// sill frame, each paired with the vertical crossings of the chosen beam's line.
		/// </summary>
		public List<Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>
			 GetSillIntersections(TotalFrame totalWallFrame, Document doc,
				bool getMostTopBeam=false,
				bool lengthenBiggerDistance=false)
		{
			var all = new List<Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();

			try
			{
				var xyzDirComparer =
					new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				foreach (var osc in totalWallFrame.GetAllOpeningSils())
				{
					try
					{
						FamilyInstance sillBeam = null;

						// true selects GetMostBottomSillBeam(doc, true), false selects
						// GetMostTopSillBeam; the same flag also feeds the lengthening table.
						if (getMostTopBeam)
						{
							sillBeam = osc.GetMostBottomSillBeam(doc, true);
						}
						else
						{
							sillBeam = osc.GetMostTopSillBeam(doc);
						}

						var curve = sillBeam.GetLocationCurveCurve();

						var sillCollected =
							new Tuple<CurveAndFrameOpeningSegment,
                                List<Tuple<XYZ, CurveAndVerticalSegment>>>(
								new CurveAndFrameOpeningSegment(curve, osc.BottomSegment,
									sillBeam),
								new List<Tuple<XYZ, CurveAndVerticalSegment>>());
						all.Add(sillCollected);

						GetVerticalIntersections(curve, sillCollected.Item2,
							getMostTopBeam,lengthenBiggerDistance);

						sillCollected.Item2.Sort(xyzDirComparer);
					}
					catch
					{
						// ignored
					}
				}
			}
			catch
			{
				// ignored
			}

			#region Header Logic handling
			try
			{
				var xyzDirComparer =
					new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				foreach (var oc in totalWallFrame.GetAllOpeningSillFrames())
				{
					try
					{
						// One try covers the whole segment loop, so an exception on one segment
						// skips the remaining segments of that frame. getMostTopBeam picks the
						// segment's last beam, otherwise its first.
						foreach (var open in oc.GetAllSegments(true))
						{
							FamilyInstance headerBeam;

							if (getMostTopBeam)
							{
								headerBeam = open.GetAllBeams(doc).LastOrDefault();
							}
							else
							{
								headerBeam = open.GetAllBeams(doc).FirstOrDefault();
							}

							var curve = headerBeam.GetLocationCurveCurve();

							var headerCollected =
								new Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ,
									CurveAndVerticalSegment>>>(
									new CurveAndFrameOpeningSegment(curve, open, headerBeam),
									new List<Tuple<XYZ, CurveAndVerticalSegment>>());
							all.Add(headerCollected);

							GetVerticalIntersections(curve, headerCollected.Item2, getMostTopBeam,
								lengthenBiggerDistance);

							headerCollected.Item2.Sort(xyzDirComparer);
						}
					}
					catch
					{
						// ignored
					}
				}
			}
			catch
			{
				// ignored
			}
			#endregion


			return all;
		}

		/// <summary>
		/// headerStudType picks top support headers or ordinary opening headers. Then each header's
		/// last beam, from GetLastHeaderBeam(doc, true) when getMostTopBeam (the default), or its
		/// first beam is intersected. Both branches make the same call and differ only in the
		/// header list.
		/// </summary>
		public List<Tuple<FamilyInstance,
                List<Tuple<XYZ, CurveAndVerticalSegment>>>>
			GetHeaderIntersections(TotalFrame totalWallFrame, Document doc,StudType headerStudType,
				bool getMostTopBeam=true,
				bool lengthenBiggerDistance=false)
		{
			var headerIntersections =
				new List<Tuple<FamilyInstance,
                    List<Tuple<XYZ, CurveAndVerticalSegment>>>>();
			try
			{

				var xyzDirComparer =
					new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);
				
				List<OpeningHeader> headers;

				if (headerStudType == StudType.TopSupportHeaderStud)
				{
					headers = totalWallFrame.GetAllOpeningTopSupportHeaders();
				}
				else
				{
					headers = totalWallFrame.GetAllOpeningHeaders();
				}

				foreach (var oc in headers)
				{
					try
					{
						if (headerStudType == StudType.TopSupportHeaderStud)
						{
							var header =
								getMostTopBeam
									? oc.GetLastHeaderBeam(doc, true)
									: oc.GetFirstHeaderBeam(doc);

							GetHeaderIntersections(getMostTopBeam, header, headerIntersections, xyzDirComparer, lengthenBiggerDistance);
							continue;
						}

						var f =
							getMostTopBeam
								? oc.GetLastHeaderBeam(doc, true)
								: oc.GetFirstHeaderBeam(doc);
						GetHeaderIntersections(getMostTopBeam, f, headerIntersections, xyzDirComparer, lengthenBiggerDistance);
					}
					catch
					{
						// ignored
					}
				}

			}
			catch
			{
				// ignored
			}

			return headerIntersections;
		}

		/// <summary>
		/// Adds the entry before computing its crossings, so an exception after that point leaves
		/// the entry in the caller's list with whatever was collected.
		/// </summary>
		private void GetHeaderIntersections(bool getMostTopBeam,
			FamilyInstance headerBeam,
			List<Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>>> headerIntersections,
			TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer xyzDirComparer, bool lengthenBiggerDistance = false)
		{
			var item = new Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>>(headerBeam,
                new List<Tuple<XYZ, CurveAndVerticalSegment>>());

			headerIntersections.Add(item);

			var curve = headerBeam.GetLocationCurveCurve();

			GetVerticalIntersections(curve, item.Item2, getMostTopBeam,lengthenBiggerDistance);

			item.Item2.Sort(xyzDirComparer);
		}

		/// <summary>
		/// Mirrors GetTopIntersections over Bottom: 0.5 lengthening for sides and verticals, with
		/// results sorted from frame start to end.
		/// </summary>
		public List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetBottomIntersections()
		{
			var all = new List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();

			try
			{
				var xyzDirComparer = new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				foreach (var bottom in Bottom)
				{
					var bottomCollected =
						new Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>(
							bottom, new List<Tuple<XYZ, CurveAndVerticalSegment>>());

					all.Add(bottomCollected);

					foreach (var side in _side)
					{
						try
						{
							var sideCurve = side.Seg.GetAllBeams(_doc).FirstOrDefault().GetLocationCurveCurve();
							sideCurve = CurveUtils.LengthenLine(sideCurve as Line, _standardLengthenDistance, _standardLengthenDistance);
							var intersection = bottom.C.GetIntersectPointFirst(sideCurve);

							if (intersection != null)
								bottomCollected.Item2.Add(new Tuple<XYZ, CurveAndVerticalSegment>(intersection, side));
						}
						catch
						{
							// ignored
						}
					}

					GetVerticalIntersections(bottom.C, bottomCollected.Item2);

					bottomCollected.Item2.Sort(xyzDirComparer);
				}
			}
			catch
			{
				// ignored
			}

			return all;
		}

		/// <summary>
		/// Each nogging's first beam line is used unlengthened, while sides and verticals get 0.5.
		/// The entry is added before its beam is looked up, so a nogging whose lookup throws stays
		/// in the result with an empty list.
		/// </summary>
		public List<Tuple<HorizontalFrameSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> GetNoggingsIntersections(
			List<HorizontalFrameSegment> noggings)
		{
			var all = new List<Tuple<HorizontalFrameSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>();

			try
			{
				var xyzDirComparer = new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				foreach (var nogging in noggings)
				{
					try
					{
						var noggingCollected =
							new Tuple<HorizontalFrameSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>(nogging,
                                new List<Tuple<XYZ, CurveAndVerticalSegment>>());
						all.Add(noggingCollected);

						var noggingCurve = nogging.GetAllBeams(_doc).FirstOrDefault().GetLocationCurveCurve();

						foreach (var side in _side)
						{
							try
							{
								var sideCurve = side.Seg.GetAllBeams(_doc).FirstOrDefault().GetLocationCurveCurve();
								sideCurve = CurveUtils.LengthenLine(sideCurve as Line, _standardLengthenDistance, _standardLengthenDistance);
								var intersection = noggingCurve.GetIntersectPointFirst(sideCurve);

								if (intersection != null)
								{
									noggingCollected.Item2.Add(new Tuple<XYZ, CurveAndVerticalSegment>(
										intersection,
										side));
								}
							}
							catch
							{
								// ignored
							}
						}

						GetVerticalIntersections(noggingCurve, noggingCollected.Item2);

						noggingCollected.Item2.Sort(xyzDirComparer);
					}
					catch
					{
						// ignored
					}
				}
			}
			catch
			{
				// ignored
			}

			return all;
		}

		/// <summary>
		/// One entry per beam of each additional horizontal whose CreatedSegment and ProfileCurve
		/// are set, keyed by the beam and its create data. The result is empty when there is no
		/// AdditionalElementsManager.
		/// </summary>
		public List<Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>,
                List<Tuple<XYZ, CurveAndVerticalSegment>>>>
			GetAddhorIntersections(TotalFrame totalWallFrame, Document doc)
		{
			var all = new List<Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>,
                List<Tuple<XYZ, CurveAndVerticalSegment>>>>();

			try
			{
				var xyzDirComparer =
					new TupleXYZVerticalCurveAndSegmentInfoByDirectionComparer(_frameStartToEndDir,_doc);

				if (totalWallFrame.AdditionalElementsManager != null)
				{
					foreach (var addHor in totalWallFrame.AdditionalElementsManager.GetAllHorizontal())
					{
						try
						{
							if (addHor.CreatedSegment != null)
							{
								if (addHor.CreatedSegment.ProfileCurve != null)
								{
									foreach (var addhorElem in addHor.CreatedSegment.GetAllBeams(doc))
									{
										var addHorCollected =
											new Tuple<Tuple<FamilyInstance, AdditionalElementCreateData>,
                                                List<Tuple<XYZ, CurveAndVerticalSegment>>>(
												new Tuple<FamilyInstance, AdditionalElementCreateData>(addhorElem, addHor),
                                                new List<Tuple<XYZ, CurveAndVerticalSegment>>());
										all.Add(addHorCollected);

										var addHorCurve = addhorElem.GetLocationCurveCurve();

										foreach (var side in _side)
										{
											try
											{
												var sideCurve = side.Seg.GetAllBeams(_doc).FirstOrDefault()
													.GetLocationCurveCurve();
												sideCurve =
													CurveUtils.LengthenLine(sideCurve as Line, _standardLengthenDistance,
														_standardLengthenDistance);
												var intersection = addHorCurve.GetIntersectPointFirst(sideCurve);

												if (intersection != null)
												{
													addHorCollected.Item2.Add(
														new Tuple<XYZ, CurveAndVerticalSegment>(intersection,
															side));
												}
											}
											catch
											{
												// ignored
											}
										}

										GetVerticalIntersections(addHorCurve, addHorCollected.Item2);

										addHorCollected.Item2.Sort(xyzDirComparer);
									}
								}
							}
						}
						catch
						{
							// ignored
						}
					}
				}
			}
			catch
			{
				// ignored
			}

			return all;
		}


		/// <summary>
		/// Lowest point is calculated from bottom profile
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="frameBottomToTopDirection"></param>
		/// <returns></returns>
		public XYZ GetLowestPoint(Document doc, XYZ frameBottomToTopDirection)
		{
			// Joins consecutive _bottomZero curves in place, gathers both end points of each
			// non-null curve and returns the first after sorting along frameBottomToTopDirection.
			// With no points, First throws and XYZ.Zero is returned. Repeat calls work on the
			// already joined curves.
			try
			{
				//Make lines conslide so they are always a single closed loop

				CloseLines(_bottomZero);

				var comp =
					new XYZ_ByDirectionComparer(frameBottomToTopDirection);
				var pts = new List<XYZ>();

				foreach (var seg in _bottomZero)
				{
					if (seg.C == null)
						continue;

					var st = CurveUtils.GetEndPoint(seg.C, 0);
					var end = CurveUtils.GetEndPoint(seg.C, 1);

					pts.Add(st);
					pts.Add(end);
				}

				pts.Sort(comp);

				return pts.First();

			}
			catch
			{
				// ignored
			}

			return XYZ.Zero;
		}

		/// <summary>
		/// For each neighbouring pair, meets their unbounded extensions at one point, ending curve
		/// i and starting curve i+1 there. For example, A (0,0)-(4.9,0) and B (5,1)-(5,3) meet at
		/// (5,0), giving A (0,0)-(5,0) and B (5,0)-(5,3). Only consecutive pairs are joined, so
		/// list order decides which ends meet; an exception stops the remaining pairs.
		/// </summary>
		private void CloseLines<T>(List<T> list) where T: CurveAndSegmentBase
		{
			try
			{
				for (var i = 0; i < list.Count - 1; i++)
				{
					var intersection0 = IntersectionUtils.GetCurvesIntersectionPoint(
						CurveUtils.MakeUnbound(list[i].C), CurveUtils.MakeUnbound(list[i + 1].C), null);

					if (intersection0 != null)
					{
						list[i].C =
							LineUtils.NewLineBound(CurveUtils.GetEndPoint(list[i].C, 0), intersection0);
						list[i+1].C =
							LineUtils.NewLineBound(intersection0, CurveUtils.GetEndPoint(list[i + 1].C, 1));
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Joins _topZero, then gathers end points from the trimmed side curves, _topZero and
		/// _bottomZero. If gathering throws partway, the points collected so far are still sorted.
		/// </summary>
		public XYZ GetHighestPoint(Document doc, XYZ frameBottomToTopDirection)
		{
			try
			{
				//Make lines conslide so they are always a single closed loop
				CloseLines(_topZero);
				
				// Negating the direction reverses the ordering used in GetLowestPoint, so First
				// picks the opposite extreme.
				var comp = new XYZ_ByDirectionComparer(frameBottomToTopDirection.Negate());
				var pts = new List<XYZ>();

				try
				{
					foreach (var seg in _side)
					{
						if (seg.C == null)
							continue;

						var st = CurveUtils.GetEndPoint(seg.C, 0);
						var end = CurveUtils.GetEndPoint(seg.C, 1);

						pts.Add(st);
						pts.Add(end);
					}

					foreach (var seg in _topZero)
					{
						if (seg.C == null)
							continue;

						var st = CurveUtils.GetEndPoint(seg.C, 0);
						var end = CurveUtils.GetEndPoint(seg.C, 1);

						pts.Add(st);
						pts.Add(end);
					}

					foreach (var seg in _bottomZero)
					{
						if (seg.C == null)
							continue;

						var st = CurveUtils.GetEndPoint(seg.C, 0);
						var end = CurveUtils.GetEndPoint(seg.C, 1);

						pts.Add(st);
						pts.Add(end);
					}
				}
				catch
				{
					// ignored
				}

				pts.Sort(comp);

				return pts.First();

			}
			catch
			{
				// ignored
			}

			return XYZ.Zero;
		}

		/// <summary>
		/// Where wall thickness
		/// is not whole number, studs need to be adjusted so they are touching exactly to top profile
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="toSegments"></param>
		private Curve ShorthenLengthenTo<T>(Curve curve, List<T> toSegments,bool shorthenLengthenBottom=false)
			where T : CurveAndSegmentBase
		{
			// Picks the target whose nearer end point is closest to the curve's end 1 (top) or end
			// 0 (bottom), and meets both as unbounded lines. Only that end of the curve moves. For
			// example, a stud (2,0,0)-(2,0,2.38) and a top (0,0,2.4)-(5,0,2.4) give a stud of
			// (2,0,0)-(2,0,2.4) and a top of (2,0,2.4)-(5,0,2.4). With no targets, First throws
			// and the curve is returned unchanged.
			int searchFromEndPoint = 1;
			var newCrv = curve;

			try
			{
				searchFromEndPoint = 1;

				if (shorthenLengthenBottom)
				{
					searchFromEndPoint = 0;
				}

				// The distance for each target is the smaller of the measure point's distances to
				// the target's two end points.
				var shortestTopPoint = toSegments
					.Select(o => new {o, p1 = CurveUtils.GetEndPoint(o.C, 0)})
					.Select(a => new {a, p2 = CurveUtils.GetEndPoint(a.o.C, 1)})
					.Select(a => new {a, measurePoint = CurveUtils.GetEndPoint(curve, searchFromEndPoint)})
					.Select(a => new
					{
						a,
						distance = Math.Min(a.measurePoint.DistanceTo(a.a.a.p1), a.measurePoint.DistanceTo(a.a.p2))
					})
					.OrderBy(a => a.distance).Select(a => a.a.a.a.o).First();

				var topLine = shortestTopPoint.C as Line;
				// studLine holds the unbounded extension of the chosen target line, and crvLine
				// that of the curve being trimmed.
				var studLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(topLine, 0), topLine.GetVectorOfCurve());
				var crvLine = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(curve, 0), curve.GetVectorOfCurve());

				var intersection = studLine.GetIntersectPointFirst(crvLine);

				if (intersection != null)
				{
					if (shorthenLengthenBottom)
					{
						newCrv = LineUtils.NewLineBound(intersection, CurveUtils.GetEndPoint(curve, 1));
					}
					else
					{
						newCrv = LineUtils.NewLineBound(CurveUtils.GetEndPoint(curve, 0), intersection);
					}
					//Fix shorthened curve to go in proper direction
					var originalCrvSt = CurveUtils.GetEndPoint(topLine, 0);
					// The target is cut at the meeting point, keeping the part toward whichever
					// original end lies farther away, then oriented along _frameStartToEndDir.
					var originalCrvEnd = CurveUtils.GetEndPoint(topLine, 1);

					if (intersection.DistanceTo(originalCrvSt) < intersection.DistanceTo(originalCrvEnd))
					{
						topLine = LineUtils.NewLineBound(intersection, originalCrvEnd);
					}
					else
					{
						topLine = LineUtils.NewLineBound(intersection, originalCrvSt);
					}

					topLine = LineUtils.MakeLineGoDirection(topLine,_frameStartToEndDir);
					
					// Writes back to the shared Top or Bottom entry, so later sides and all later
					// queries see the cut curve.
					shortestTopPoint.C = topLine;
				}
			}
			catch
			{
				// ignored
			}

			return newCrv;
		}
	}
}
