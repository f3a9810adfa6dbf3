using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
	/// <summary>
	/// What the trim and extend commands ask the user for.
	/// </summary>
	public static class TrimExtendCommon
	{
		/// <summary>
		/// Asks for a straight structural framing member to trim or extend; the point it was
		/// picked at tells which of its ends is moved. Null, with no point, when the user cancels.
		/// </summary>
		public static FamilyInstance GetElementToExtend(UIDocument uiDoc, out XYZ clickedPoint)
		{
			return ElementUtils.SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, new LineBasedStrFramingFilter(),
				Localization.GetString("messageSelectelementToExtend", "Select the element to trim or extend"), out clickedPoint, true) as FamilyInstance;
		}
	}
}
