/*
 * Holds whether blocked-area processing runs (true by default), whether close-loop blocked areas
 * are merged, and the list of offset items, one per trimming type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.Common.DTO;
using EltaTo.Revit.FramingExtensions4D.Configs;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SheathingBlockedAreaConfiguration
{
	#region Properties

	public bool Perform { get; set; } = true;
	public bool MergeCloseLoopBlockedAreas { get; set; }
	
	private List<SheathingBlockedAreaConfigItem> _configItems = new List<SheathingBlockedAreaConfigItem>();
	public List<SheathingBlockedAreaConfigItem> ConfigItems
	{
		get => _configItems;
		set => _configItems = value;
	}
	
	#endregion
	
	private SheathingBlockedAreaConfiguration()
	{
	}

	/// <summary>
	/// Seeds six items, one per listed trimming type, each with all three offsets at 0. The private
	/// constructor leaves ConfigItems empty, so this is the way to get a populated default.
	/// </summary>
	public static SheathingBlockedAreaConfiguration InitNew()
	{
		return new SheathingBlockedAreaConfiguration()
		{
			ConfigItems =
			{
				new SheathingBlockedAreaConfigItem(SheetingTrimmingType.OpeningEdges_Nr1),
				new SheathingBlockedAreaConfigItem(SheetingTrimmingType.SheetingEnds_Nr2),
				new SheathingBlockedAreaConfigItem( SheetingTrimmingType.SheetingSides_Nr3),
				new SheathingBlockedAreaConfigItem(SheetingTrimmingType.SheetingHoles_Nr4),
				new SheathingBlockedAreaConfigItem(SheetingTrimmingType.SheetingHoles_Nr5),
				new SheathingBlockedAreaConfigItem(SheetingTrimmingType.InternalSheatingEdges_Nr6)
			}
		};
	}
}
