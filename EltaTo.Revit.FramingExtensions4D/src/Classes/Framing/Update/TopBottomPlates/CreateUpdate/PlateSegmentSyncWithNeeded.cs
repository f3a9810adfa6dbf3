/*
 * Makes an existing segment list match a needed one in length and content.
 */
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
public class PlateSegmentSyncWithNeeded
{
	private readonly Document _doc;
	private readonly bool _canChangeProfileNodes;

	public PlateSegmentSyncWithNeeded(Document doc, bool canChangeProfileNodes)
	{
		_doc = doc;
		_canChangeProfileNodes = canChangeProfileNodes;
	}

	/// <summary>
	/// A null needed list counts as empty, so every existing segment loses its beams and is
	/// removed. Extra existing segments, e.g. 3 against 1, are cleared and dropped. Missing ones
	/// are appended as the needed list's own objects, and then each existing segment is updated
	/// from the needed one at its index. existing must not be null.
	/// </summary>
	public void Sync<T>(List<T> existing, List<T> needed) where T : ProfileSegment
	{
		if (needed == null)
		{
			needed = new List<T>();
		}

		if (existing.Count > needed.Count)
		{
			existing.GetRange(needed.Count, existing.Count - needed.Count).ForEach(x =>
			{
				x.RemoveAllBeams(_doc);
			});
			existing.RemoveRange(needed.Count, existing.Count - needed.Count);
		}
		else if (existing.Count < needed.Count)
		{
			existing.AddRange(needed.GetRange(existing.Count, needed.Count - existing.Count));
		}

		for (int i = 0; i < existing.Count; i++)
		{
			existing[i].UpdateInfo(needed[i], _canChangeProfileNodes);
		}
	}
}
