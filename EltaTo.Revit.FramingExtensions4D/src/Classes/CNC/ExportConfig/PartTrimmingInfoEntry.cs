/*
 * Holds one row of the tongue-and-groove table read from the sheathing stock CSV: an index with an
 * LS and an RS designation, tool id and extension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using EltaTo.Revit.UnitUtilities;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class PartTrimmingInfoEntry
{
    public int Index { get; set; }
    public string LsDesignation { get; set; }
    public uint LsToolId { get; set; }
    public double LsExtension { get; set; }
    public string RsDesignation { get; set; }
    public uint RsToolId { get; set; }
    public double RsExtension { get; set; }
    
    #region Constructors
	
	private PartTrimmingInfoEntry()
	{
		
	}

    /// <summary>
    /// Reads each value by its exact upper-case column key. A missing key, a null cell, or text
    /// that will not parse as int, uint or invariant-culture double makes it return null instead of
    /// throwing, so the caller skips that row. Extensions are read as millimetres, with a dot as
    /// the decimal separator whatever the OS locale, and stored in internal units.
    /// </summary>
    public static PartTrimmingInfoEntry CreateFromLine(Dictionary<string, object> line)
    {
        try
        {
            var entry = new PartTrimmingInfoEntry();
            entry.Index = int.Parse(line["INDEX"].ToString());
            entry.LsDesignation = line["LS DESIGNATION"].ToString();
            entry.LsToolId = uint.Parse(line["LS TOOL ID"].ToString());
            entry.LsExtension = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["LS EXTENSION"].ToString(), CultureInfo.InvariantCulture));
            entry.RsDesignation = line["RS DESIGNATION"].ToString();
            entry.RsToolId = uint.Parse(line["RS TOOL ID"].ToString());
            entry.RsExtension = MyUnit.ConvertToInternalUnitsMillimeters(double.Parse(line["RS EXTENSION"].ToString(), CultureInfo.InvariantCulture));
            return entry;
        }
        catch (Exception e)
        {
        }

        return null;
    }
    #endregion
}
