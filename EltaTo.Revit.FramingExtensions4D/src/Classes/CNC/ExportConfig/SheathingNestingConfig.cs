/*
 * Plain settings for sheathing nesting: whether it runs, the minimum gap between multiple
 * nestings, flip and trimming flags, the stock CSV path and the material parameter reference.
 */
using System.Xml.Serialization;
using EltaTo.Common.DTO;
using EltaTo.Revit.UnitUtilities;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SheathingNestingConfig
{
    public static SheathingNestingConfig InitNew()
    {
        return new SheathingNestingConfig()
        {
        };
    }
    
    public bool Perform { get; set; }
    
    /// <summary>
    /// Defaults to 100 mm converted to API units.
    /// </summary>
    public double MultipleNestingMinGap { get; set; } = UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(100);
    
    public bool InteriorSheathingFlipped { get; set; }
    
    public bool TrimmingBetweenDifferentTypes { get; set; }
    
    public string SheathingStockFilePath { get; set; }
    
    public EntryGuidAndName MaterialIdParam { get; set; }
}
