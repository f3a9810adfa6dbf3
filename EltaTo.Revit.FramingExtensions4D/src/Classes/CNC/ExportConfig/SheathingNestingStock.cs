/*
 * Loads sheathing nesting stock from one CSV file holding two tables, raw panel stock and
 * tongue-and-groove trimming info. CreateFromFile asks the CSV reader for both tables by their
 * header sets and turns each row into an entry through the entry factories. It drops rows that
 * fail to parse and returns null unless both tables yield at least one entry. Dimensions are read
 * as invariant-culture millimetres and stored in internal units.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.CollectionExtensions;
using EltaTo.Common.DTO;
using EltaTo.Utilities.CsvRead;
using Autodesk.Revit.DB;
using EltaTo.Revit.UnitUtilities;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SheathingNestingStockEntry
{
    public int Sequence { get; set; }
    public string MaterialType { get; set; }
    public string MaterialID { get; set; }
    public string Annotation { get; set; }
    
    public double Length { get; set; }
    public double Height { get; set; }
    public double Width { get; set; }
	
    public int? StockTrimmingIdex { get; set; }
    public int? PartTrimmingIndex { get; set; }
    
    #region Constructors
	
	private SheathingNestingStockEntry()
	{
		
	}

    /// <summary>
    /// A missing column key, a null required cell or an unparsable number makes it return null, so
    /// the caller skips that row.
    /// </summary>
    public static SheathingNestingStockEntry CreateFromLine(Dictionary<string, object> line)
    {
        try
        {
            var entry = new SheathingNestingStockEntry();
            entry.Sequence = int.Parse(line["SEQUENCE"].ToString());
            entry.MaterialType = line["MATERIAL TYPE"].ToString();
            entry.MaterialID = line["MATERIAL ID"].ToString();
            entry.Annotation = line["ANNOTATION"].ToString();
            entry.Length = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["LENGTH"].ToString(), CultureInfo.InvariantCulture));
            entry.Height = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["HEIGHT"].ToString(), CultureInfo.InvariantCulture));
            entry.Width = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["WIDTH"].ToString(), CultureInfo.InvariantCulture));
            // The two trimming indices are optional: a null cell leaves them null, while present
            // but non-integer text fails the whole row.
            entry.StockTrimmingIdex = line["STOCK TRIMMING INDEX"] == null ? null : int.Parse(line["STOCK TRIMMING INDEX"].ToString());
            entry.PartTrimmingIndex = line["PART TRIMMING INDEX"] == null ? null : int.Parse(line["PART TRIMMING INDEX"].ToString());
            return entry;
        }
        catch (Exception e)
        {
        }

        return null;
    }
    #endregion
}

public class SheathingNestingStock
{
	/// <summary>
	/// Header names must match the keys used by the entry factories exactly. Renaming one here
	/// without changing its factory makes every row of that table fail.
	/// </summary>
	public static List<string> CsvFileRawPanelColumns = new List<string>
	{
		"SEQUENCE","MATERIAL TYPE","MATERIAL ID","ANNOTATION","LENGTH","HEIGHT","WIDTH","STOCK TRIMMING INDEX","PART TRIMMING INDEX"
	};
	public static List<string> TongueGrooveColumns = new List<string>
	{
		"INDEX","LS DESIGNATION","LS TOOL ID","LS EXTENSION","RS DESIGNATION","RS TOOL ID","RS EXTENSION"
	};
	
	/// <summary>
	/// Builds a new outer list on each read. CreateFromFile treats result 0 as raw panel rows and
	/// result 1 as tongue-and-groove rows, the same order as here.
	/// </summary>
	public static List<List<string>> ColumnHeaders 
	{ 
		get => new List<List<string>>
		{
			CsvFileRawPanelColumns,
			TongueGrooveColumns
		};
	}

	public bool Perform { get; set; }
	
	public IParamInfo MaterialIdParam { get; set; }
	
	public List<SheathingNestingStockEntry> StockEntries { get; set; } = new();
	
	public List<PartTrimmingInfoEntry> TongueGrooveEntries { get; set; } = new();
	
	private SheathingNestingStock()
	{
	}

	/// <summary>
	/// Returns null on any exception, when the reader result is null or does not hold exactly two
	/// tables, or when either table ends up with no valid entry.
	/// </summary>
	public static SheathingNestingStock CreateFromFile(string path)
	{
		try
		{
			var columnsInfo = CsvReader.ReadMultipleFromFile(path, SheathingNestingStock.ColumnHeaders, false, ",", true);
			if ( columnsInfo != null
			     && columnsInfo.Count == 2 )
			{
				var stock = new SheathingNestingStock();
				foreach ( var line in columnsInfo[0] )
				{
					var stockEntry = SheathingNestingStockEntry.CreateFromLine(line);
					if ( stockEntry != null )
					{
						stock.StockEntries.Add(stockEntry);
					}
				}
				
				foreach ( var line in columnsInfo[1] )
				{
					var trimmingEntry = PartTrimmingInfoEntry.CreateFromLine(line);
					if ( trimmingEntry != null )
					{
						stock.TongueGrooveEntries.Add(trimmingEntry);
					}
				}

				// For example, a stock table of three rows, one with an unparsable length, and an
				// empty trimming table give two stock entries and no trimming entries, so null is
				// returned.
				return stock.StockEntries.IsNotEmpty()
				       && stock.TongueGrooveEntries.IsNotEmpty()
					       ? stock
					       : null;
			}
		}
		catch (Exception e)
		{
		}

		return null;
	}
}
