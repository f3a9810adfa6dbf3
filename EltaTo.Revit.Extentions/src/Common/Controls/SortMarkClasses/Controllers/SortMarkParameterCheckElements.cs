/*
 * Picks one representative element per parameter source for a group of elements. Instance, type
 * and family come from the first element. Space and host are taken from the first elements in the
 * list that have them, and a space is searched for only when the document has any spaces.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.ElementExtentions;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
	public class SortMarkParameterCheckElements
	{
		public Element Instance { get; set; }

		public Element Type { get; set; }

		public Element Family { get; set; }

		public Element Space { get; set; }

		public Element Host { get; set; }

		public Element HostType { get; set; }

		public static SortMarkParameterCheckElements CreateByElements(List<Element> elements)
		{
			var result = new SortMarkParameterCheckElements();

			result.Instance = elements.FirstOrDefault();

			result.Type = result.Instance.GetObjectTypeAsElement();

			if (result.Instance is FamilyInstance)
			{
				var fi = result.Instance as FamilyInstance;

				if (fi.Symbol != null)
					result.Family = fi.Symbol.Family;
			}

			// When the document has no spaces, the space search is skipped and Space stays null.
			bool areThereAnySpaces = elements[0].Document.ExtractExistingSpaces().IsNotEmpty();

			foreach (var element in elements)
			{
				if (areThereAnySpaces && result.Space == null)
					result.Space = element.GetSpace();

				if (result.Host == null)
					result.Host = elements.FirstOrDefault(x => x.GetHostData().HostElement != null)?.GetHostData().HostElement;

				// Ends the loop once a host is found and either a space is found or the document
				// has no spaces.
				if ((result.Space != null || !areThereAnySpaces) && result.Host != null)
					break;
			}

			return result;
		}
	}
}
