/*
 * Assigns running sequence numbers to the framing members of one frame opening: first the kings
 * and trimmers, then the sill group, then the header group. A single counter is passed by
 * reference through every step, so each group continues from where the previous one stopped. Each
 * group is sorted by the start point of its members' location curves along a direction from the
 * FrameVectorBase. Verticals below the sill and above the header are also handed to the shared
 * assembly numberer, whose calls number joined horizontals and advance the same counter.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;

using EltaTo.CollectionExtensions;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

using ElementUtils= EltaTo.ElementUtils;

using VolumeUtils= EltaTo.ElementUtils.VolumeUtils;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
	public class OrcaFrameOpeningSequenceNumbering
	{
		private readonly Document _doc;
		private readonly FrameOpening _fOpening;
		private readonly FrameVectorBase _fv;
		/// <summary>
		/// Fetched once in the constructor and read only by IsOpeningElement.
		/// </summary>
		private readonly IEnumerable<FamilyInstance> _allBeams = null;
		/// <summary>
		/// Set at the end of NumberOpening even when an exception was swallowed, so a pass that
		/// failed partway is not repeated.
		/// </summary>
		private bool _alreadyNumbered = false;
		/// <summary>
		/// Shared assembly-level numberer; vertical-added and joined-horizontal calls go through it
		/// and consume numbers from the same counter.
		/// </summary>
		private readonly OrcaFrameAssemblySequenceNumbering _frameNumberer;

		/// <summary>
		/// Filled by NumberOpening from the last right king or trimmer; stays null when there is
		/// none or the lookup throws.
		/// </summary>
		public List<LineBeamAndSegmentUID> JoinedHorizontalsToOpeningRight = null;

		public OrcaFrameOpeningSequenceNumbering(FrameOpening fOpening, Document doc, FrameVectorBase fv,
			OrcaFrameAssemblySequenceNumbering frameNumberer)
		{
			this._fOpening = fOpening;
			this._doc = doc;
			this._fv = fv;
			_allBeams = _fOpening.GetAllBeams(doc, false,false);
			this._frameNumberer= frameNumberer;
		}

		#region NUmbered Opening Items
		/// <summary>
		/// Example: with currentNumber 10 and two left and two right kings, those get 10 to 13 and
		/// the sill group starts at 14. A second call returns an empty list and leaves
		/// currentNumber unchanged.
		/// </summary>
		public List<ElementAndNumber> NumberOpening(ref int currentNumber)
		{
			int number = currentNumber;
			List<ElementAndNumber> numberedElements = new List<ElementAndNumber>();

			if (this._alreadyNumbered) return numberedElements;

			try
			{
				numberedElements.AddRange(NumberKingsTrimmers(ref number, out var lastOpeningElement));

				numberedElements.AddRange(NumberSill(ref number));
				numberedElements.AddRange(NumberHeader(ref number));

				// Separate try, so a failure here only leaves JoinedHorizontalsToOpeningRight
				// unset and keeps the elements already numbered.
				try
				{
					if (lastOpeningElement != null)
						JoinedHorizontalsToOpeningRight = this._frameNumberer.GetJoiningHorizontalsWithStart(new LineBeamAndSegmentUID(
							EltaTo.Geometry.LocationUtils.GetLocationCurveLine(lastOpeningElement), string.Empty, lastOpeningElement), false);
				}
				catch { }
			}
			catch { }

			this._alreadyNumbered = true;
			currentNumber = number;
			return numberedElements;
		}

		/// <summary>
		/// Numbers the first sill member after sorting along BottomToTop, then everything below the
		/// sill, then the remaining sill members, then sill braces.
		/// </summary>
		private IEnumerable<ElementAndNumber> NumberSill(ref int currentNumber)
		{ 
			List <ElementAndNumber> numberedElements = new List<ElementAndNumber>();
			int number = currentNumber;
			try
			{
				var xyzComparer= new XYZ_ByDirectionComparer(_fv.BottomToTop);
				var sillElements= _fOpening.GetSillAndSillFrameBeams(_doc, false);
				var sillBraceElements = _fOpening.GetSillBraceBeams(_doc);

				sillElements= sillElements.Where(VolumeUtils.IsNonZeroVolume).Select(
					x => new { Element = x, StartPoint = x.GetLocationCurveCurve().GetEndPoint(0) }).OrderBy(x=>x.StartPoint, xyzComparer).Select(x=>x.Element).ToList();

				var firstSillElement = sillElements.FirstOrDefault();
				if (firstSillElement != null && VolumeUtils.IsNonZeroVolume(firstSillElement))
				{
					numberedElements.Add(new ElementAndNumber(firstSillElement, number++));
					// Removed so the ForEach below does not number it a second time.
					sillElements.RemoveAt(0);
				}

				// Passing number by ref makes the below-sill numbers fall between the first sill
				// member and the rest.
				numberedElements.AddRange(NumberElementsUnderSill(ref number));

				sillElements.ForEach(x=>numberedElements.Add(new ElementAndNumber(x, number++)));

				// Braces are not sorted; they keep the order returned by GetSillBraceBeams.
				sillBraceElements.Where(VolumeUtils.IsNonZeroVolume).ForEachExt(x => numberedElements.Add(new ElementAndNumber(x, number++)));





			}
			catch { }

			// Increments made before an exception are kept, so the caller's counter still moves
			// past numbers already handed out.
			currentNumber = number;
			return numberedElements;

			
		}

		/// <summary>
		/// Sorts members below the sill left to right and numbers each one with non-zero volume.
		/// OnVerticalAdded is still called for zero-volume members.
		/// </summary>
		private IEnumerable<ElementAndNumber> NumberElementsUnderSill(ref int currentNumber)
		{
			List<ElementAndNumber> numberedElements = new List<ElementAndNumber>();
			int number = currentNumber;

			try
			{
				var xyzComparer= new XYZ_ByDirectionComparer(_fv.LeftToRight);
				var belowSillElements= _fOpening.GetBeamsBelowSillBeams(_doc).Select(
					x => new { Element = x, StartPoint = x.GetLocationCurveCurve().GetEndPoint(0) }).OrderBy(x=>x.StartPoint, xyzComparer).Select(x=>x.Element).ToList();

				List<LineBeamAndSegmentUID> vertSegments = new List<LineBeamAndSegmentUID>();

				foreach (var bElem in belowSillElements)
				{
					if (VolumeUtils.IsNonZeroVolume(bElem))
						numberedElements.Add(new ElementAndNumber(bElem, number++));

					// vertSegments holds the joined segments of the previous member, so a
					// vertical's joined horizontals are numbered only after the next member gets
					// its number.
					if(vertSegments.Any())
					{
						foreach (var vert in vertSegments)
						{
							AddJoinedHorizontal(vert.SegmentBeam, ref number);
						}
					}
					vertSegments = this.OnVerticalAdded(bElem, ref number);
				}
				// Numbers the joined horizontals of the last member, which the loop left pending.
				if (vertSegments.Any())
				{
					foreach (var vert in vertSegments)
					{
						AddJoinedHorizontal(vert.SegmentBeam, ref number);
					}
				}
			}
			catch { }

			currentNumber = number;
			return numberedElements;
		}

		public void Add(ElementAndNumber item, List<ElementAndNumber> collection)
		{
			collection.Add(item);
		}
		
		/// <summary>
		/// Wraps the element with an empty segment id and passes it to the assembly numberer. A
		/// non-FamilyInstance becomes null through the cast. Exceptions are swallowed so one bad
		/// horizontal does not stop the caller's loop.
		/// </summary>
		public void AddJoinedHorizontal(Element item, ref int currentNumber)
		{
			try
			{
				this._frameNumberer.Add(new LineBeamAndSegmentUID(EltaTo.Geometry.LocationUtils.GetLocationCurveLine(item),
					"",item as FamilyInstance), ref currentNumber,false);
			}
			catch { }
		}

		/// <summary>
		/// Same lag pattern as NumberElementsUnderSill, applied to the members above the header.
		/// </summary>
		private IEnumerable<ElementAndNumber> NumberElementsAboveHeader(ref int currentNumber)
		{
			List<ElementAndNumber> numberedElements = new List<ElementAndNumber>();
			int number = currentNumber;

			try
			{
				var xyzComparer = new XYZ_ByDirectionComparer(_fv.LeftToRight);
				var elementsAboveHeader = _fOpening.GetBeamsAboveHeaderBeams(_doc).Select(
							x => new { Element = x, StartPoint = x.GetLocationCurveCurve().GetEndPoint(0) })
					.OrderBy(x => x.StartPoint, xyzComparer).Select(x => x.Element).ToList();

				List<LineBeamAndSegmentUID> vertSegments = new List<LineBeamAndSegmentUID>();

				foreach (var bElem in elementsAboveHeader)
				{
					if (VolumeUtils.IsNonZeroVolume(bElem))
						numberedElements.Add(new ElementAndNumber(bElem, number++));

					if (vertSegments.Any())
					{
						foreach (var vert in vertSegments)
						{
							AddJoinedHorizontal(vert.SegmentBeam, ref number);
						}
					}
					vertSegments = this.OnVerticalAdded(bElem, ref number);
				}
				if (vertSegments.Any())
				{
					foreach (var vert in vertSegments)
					{
						AddJoinedHorizontal(vert.SegmentBeam, ref number);
					}
				}
			}
			catch { }

			currentNumber = number;
			return numberedElements;
		}

		/// <summary>
		/// Mirrors NumberSill, but sorts along the negated BottomToTop vector, giving the reverse
		/// of the sill's direction. The first header member comes first, then the members above the
		/// header, then the remaining header members, then header braces.
		/// </summary>
		private IEnumerable<ElementAndNumber> NumberHeader(ref int currentNumber)
		{
			List<ElementAndNumber> numberedElements = new List<ElementAndNumber>();
			int number = currentNumber;

			try
			{
				var xyzComparer= new XYZ_ByDirectionComparer(_fv.BottomToTop.Negate());
				var headerElements= _fOpening.GetHeaderAndHeaderFrameBeams(_doc, false);
				var headerBraceElements = _fOpening.GetHeaderBraceBeams(_doc);

				headerElements= headerElements.Where(VolumeUtils.IsNonZeroVolume).Select(
					x => new { Element = x, StartPoint = x.GetLocationCurveCurve().GetEndPoint(0) }).
					OrderBy(x => x.StartPoint, xyzComparer).Select(x=>x.Element).ToList();

				FamilyInstance firstPanelElement= headerElements.FirstOrDefault();
				if (firstPanelElement != null && VolumeUtils.IsNonZeroVolume(firstPanelElement))
				{
					numberedElements.Add(new ElementAndNumber(headerElements.FirstOrDefault(), number++));
					// Removed so it is not numbered again with the remaining header members.
					headerElements.RemoveAt(0);
				}

				numberedElements.AddRange(NumberElementsAboveHeader(ref number));

				headerElements.ForEach(x=>numberedElements.Add(new ElementAndNumber(x, number++)));

				headerBraceElements.Where(VolumeUtils.IsNonZeroVolume).ForEachExt(x=>numberedElements.Add(
					new ElementAndNumber (x, number++)));




			}
			catch { }

			currentNumber = number;
			return numberedElements;
		}

		#region KingTrimElements
		/// <summary>
		/// Members are sorted by LeftToRight and then by BottomToTop. Every left king and trimmer
		/// is numbered before any right one.
		/// </summary>
		private List<ElementAndNumber> NumberKingsTrimmers(ref int currentNumber, out FamilyInstance lastOpeningElement)
		{
			lastOpeningElement= null;
			List<ElementAndNumber> numberedElements = new List<ElementAndNumber>();
			int number = currentNumber;
			try
			{
				var xyzComparer= new XYZ_ByMultipleDirectionComparer(_fv.LeftToRight, _fv.BottomToTop);
				var leftKingElements= _fOpening.GetLeftKingAndTrimmers(_doc);
				var rightKingElements = _fOpening.GetRightKingAndTrimmers(_doc);

				leftKingElements= leftKingElements.Select(
					x => new { Element = x, StartPoint = x.GetLocationCurveCurve().GetEndPoint(0) })
					.OrderBy(x => x.StartPoint, xyzComparer).Select(x=>x.Element).ToList();

				rightKingElements = rightKingElements.Select(
						x => new { Element = x, StartPoint = x.GetLocationCurveCurve().GetEndPoint(0) })
					.OrderBy(x => x.StartPoint, xyzComparer).Select(x => x.Element).ToList();

				foreach (var le in leftKingElements)
				{
					if (VolumeUtils.IsNonZeroVolume(le))
						numberedElements.Add(new ElementAndNumber(le, number++));
				}
				foreach (var re in rightKingElements)
				{
					if (VolumeUtils.IsNonZeroVolume(re))
						numberedElements.Add(new ElementAndNumber(re, number++));
				}

				// Taken from the sorted right list even if it has zero volume and was skipped for
				// numbering.
				lastOpeningElement = rightKingElements.LastOrDefault();

			}
			catch { }

			currentNumber = number;

			return numberedElements;
		}
		#endregion

		/// <summary>
		/// Matches by ElementId; returns false when the beam list is null.
		/// </summary>
		public bool IsOpeningElement(Element element)
		{
			return this._allBeams?.Any(x=>x.Id== element?.Id) ?? false;
		}

		/// <summary>
		/// The segments returned are those joined to the vertical; callers later pass each
		/// SegmentBeam to AddJoinedHorizontal.
		/// </summary>
		private List<LineBeamAndSegmentUID> OnVerticalAdded(Element current, ref int currentNumber)
		{
			return this._frameNumberer.OnVerticalAddedFroExternalApps(current, ref currentNumber, false);
		}

		#endregion
	}
}
