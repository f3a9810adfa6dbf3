namespace EltaTo.Revit.FramingExtensions4D.Frame.Layers
{
	/// <summary>
	/// The names under which a layer's data is kept; a layer's prefix makes them its own.
	/// </summary>
	public class NamesInDictionary
	{
		private const string SideSegmentsName = "SideSegments";

		public string SideSegments { get; set; } = SideSegmentsName;

		/// <summary>
		/// Sets the prefix of the names; setting the same prefix again changes nothing.
		/// </summary>
		public void AddPreffix(string prefix)
		{
			SideSegments = (prefix ?? string.Empty) + SideSegmentsName;
		}
	}
}
