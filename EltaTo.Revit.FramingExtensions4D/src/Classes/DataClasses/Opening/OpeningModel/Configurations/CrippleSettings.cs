/*
 * Plain settings holders for top and bottom cripples around an opening. Each block pairs a custom
 * connection with its settings, and both settings types inherit stud count, spacing, start offset
 * and distribution options from CrippleSettingsBase.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

public class TopCrippleBlock
{
	public CustomConnectionBase CustomConnection { get; set; }
	public TopCrippleSettings Settings { get; set; }
}

public class TopCrippleSettings : CrippleSettingsBase
{
	public bool DiagonalPlacing { get; set; }
	public double DiagonalOffset { get; set; }
	public bool CreateVerticalsInHeaderSill { get; set; }
	public CrippleType PanelType { get; set; }
	public bool Rotate180 { get; set; }
	/// <summary>
	/// Defaults to true, so a new instance treats top and bottom cripples as the same.
	/// </summary>
	public bool TopAndBottomCripplesAreSame { get; set; } = true;
}

public class BottomCrippleBlock
{
	public CustomConnectionBase CustomConnection { get; set; }
	public BottomCrippleSettings Settings { get; set; }
}

public class BottomCrippleSettings : CrippleSettingsBase
{
	public bool Rotate180First { get; set; }
	/// <summary>
	/// Defaults to true, so bottom cripples follow the top ones unless this is turned off.
	/// </summary>
	public bool AlignBottomCripplesWithTopCripples { get; set; } = true;
}

public class CrippleSettingsBase
{
	/// <summary>
	/// A new instance starts with one stud, spacing 2 and distribution by spacing enabled.
	/// </summary>
	public int StudCount { get; set; } = 1;
	public double Spacing { get; set; } = 2;
	public double StartOffset { get; set; }
	public CrippleSpacingType SpacingType { get; set; }
	public bool DistributeBySpacing { get; set; } = true;
	public bool UseTrimmerFamilyForTopCripples { get; set; }
}
