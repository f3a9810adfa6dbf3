/*
 * Opens a help page in the browser, using a URL that a component parameter can override.
 * cAbout.Init also calls GetHelpUrl when it sets up the app domain.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using Ac.Gui;
using Ac.Gui.Controls;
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
	public class cEHelp : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			GetHelp();
			return Result.Succeeded;
		}

		public static string GetHelpUrl()
		{
			// A non-null "EHelpUrl" parameter of the current component takes precedence; the value
			// is looked up twice, once to test and once to return.
			if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
			{
				return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
			}

			// Used only when the component has no "EHelpUrl" value.
			return "http://www.vendor.example/products/bim-solutions/wood-framing-roof/e-help";
		}

		public static void GetHelp()
		{
			// The URL is resolved again on every call, so a changed parameter takes effect on the
			// next request.
			HttpLinkLauncher.OpenLink(GetHelpUrl());
		}
	}
}
