/*
 * Revit external command that runs the "cFramingConfiguration" action through Core. An optional
 * callback and a flag choose between Core.Start and Core.StartProtected. Unlike the similar
 * commands, Start here is an instance method, so callers need a cFramingConfiguration object.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using Ac.Gui;
using Ac.Mui;
using Ac.Products;
using Ac.Products.Licence;

using EltaTo.Revit.RoofPlus.Properties;

using EltaTo.Revit.Extentions.Licencing;

using EltaTo.Revit.RoofPlus;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cFramingConfiguration : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Passes a null callback and leaves checkForLicence at its default of true.
			return Start(commandData.Application, null);
		}

		public Result Start(Autodesk.Revit.UI.UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
		{
			var core = new Core { UiApp = uiApp, Action = "cFramingConfiguration", TransactionName = Localization.GetString("cFramingConfiguration") };

			// The callback is assigned before either start method is called.
			core.CalledFromCLT = calledFromCLT;

			// Start runs when checkForLicence is true, and StartProtected runs when it is false.
			if (checkForLicence)
			{
				core.Start();
			}
			else
			{
				core.StartProtected();
			}
			
			// Core.Result is returned from whichever path ran.
			return core.Result;
		}
	}
}
