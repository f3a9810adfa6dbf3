/*
 * Splits sort-and-numbering types into framing-related and connection-related groups.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;

public static class SortAndNumberingTypeExtensions
{
	public static bool IsStrFramingRelated(this SortAndNumberingType enu)
	{
		// The enum's default value also counts as framing. Every value outside these five is
		// treated as connection-related.
		if (enu != SortAndNumberingType.SortStrFramingById && enu != SortAndNumberingType.SortStrFramingByWallMark && enu != SortAndNumberingType.SortStrFramingByAssemblyName && enu != default(SortAndNumberingType) && enu != SortAndNumberingType.SortStructuralFramingFromStartToEnd)
		{
			return false;
		}
		return true;
	}

	public static bool IsStrConnectionsRelated(this SortAndNumberingType enu)
	{
		return !enu.IsStrFramingRelated();
	}
}
