/*
 * Plain holder for a preassembled flag plus the module mark and module type strings.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
public class PreasembledInfo
{
    public bool Peassembled { get; set; }
    public string ModuleMark { get; set; }
    public string ModuleType { get; set; }
}
}
