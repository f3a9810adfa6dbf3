namespace EltaTo.Revit.FramingExtensions4D.Frame.PartCsvExport
{
	/// <summary>
	/// How the parts of a layer are written to the parts export; a layer's settings keep it.
	/// </summary>
	public enum ExportPartType
	{
		None
	}
}
