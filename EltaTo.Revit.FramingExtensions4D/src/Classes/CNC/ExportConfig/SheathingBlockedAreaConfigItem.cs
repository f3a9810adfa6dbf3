/*
 * Stores blocked-area offsets for one sheathing trimming type, one offset per sheathing layer for
 * up to three layers. Caption and position text are looked up from the type and are left out of
 * XML serialization.
 */
using System;
using System.Xml.Serialization;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SheathingBlockedAreaConfigItem 
{

	

    #region Properties
    
    private SheetingTrimmingType _trimmingType;
    public SheetingTrimmingType TrimmingType
	{
		get => _trimmingType;
		set => _trimmingType = value;
	}
	
	public double BlockedAreaOffset { get; set; }
	
	public double BlockedAreaOffset2 { get; set; }
	
	public double BlockedAreaOffset3 { get; set; }
	
	[XmlIgnore]
	public string SheetingTrimmingTypeCaption
	{
		get => SheetingTrimmingTypeUtils.GetCaption(TrimmingType);
	}
	
	[XmlIgnore]
	public string SheetingTrimmingTypePosition
	{
		get => SheetingTrimmingTypeUtils.GetPossition(TrimmingType);
	}
	#endregion
	#region Constructors
	
	public SheathingBlockedAreaConfigItem()
	{
	}

	public SheathingBlockedAreaConfigItem(SheetingTrimmingType nailingOffsetType)
	{
		_trimmingType = nailingOffsetType;
	}
	
	#endregion
	/// <summary>
	/// Maps layers 1, 2 and 3 to their matching offsets. Any other layer number, such as 0 or 4,
	/// yields 0 rather than an error.
	/// </summary>
	public double GetBlockedAreaOffset(int layerNumber)
	{
		if ( layerNumber == 1 )
		{
			return  BlockedAreaOffset;
		}

		if ( layerNumber == 2 )
		{
			return   BlockedAreaOffset2;
		}

		if ( layerNumber == 3 )
		{
			return   BlockedAreaOffset3;
		}

		return 0;
	}

	/// <summary>
	/// Compares the trimming type exactly and the three offsets through the tolerance check in
	/// DoubleUtilities. A null other throws inside the try and is reported as not equal.
	/// </summary>
	public bool AreConfigItemEqual(SheathingBlockedAreaConfigItem other)
	{
		try
		{
			if ( this._trimmingType == other.TrimmingType 
			     && DoubleUtilities.IsDoublesEqual(this.BlockedAreaOffset, other.BlockedAreaOffset)
			     && DoubleUtilities.IsDoublesEqual(this.BlockedAreaOffset2, other.BlockedAreaOffset2)
			     && DoubleUtilities.IsDoublesEqual(this.BlockedAreaOffset3, other.BlockedAreaOffset3) )
			 {
				 return true;
			 }  
		}
		catch (Exception e)
		{
		}
		return false;
	}
}
