/*
 * Revit external command whose single Execute builds Core from commandData.Application with the
 * "cSortStructuralFramingByAssemblyName" action, starts it and returns its Result. There is no
 * static overload, so it is reached only through Revit's command entry point.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace EltaTo.Revit.RoofPlus.Commands.Assembly;

/// <summary>
/// Structural Framing/Sort for assembly name
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cSortStructuralFramingByAssemblyName : IExternalCommand
{
    #region Implementation
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
	{
		var ac = new Core
		{
			UiApp = commandData.Application,
			Action = "cSortStructuralFramingByAssemblyName",
			TransactionName = Ac.Mui.Localization.GetString("cSortStructuralFramingByAssemblyName")
		};

		ac.Start();
		// Read after Start finishes.
		return ac.Result;
	}
	#endregion 
}
