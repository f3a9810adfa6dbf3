/*
 * Shows a second About window that includes the current component's display name. It reuses
 * cAbout.Init for language, app domain and culture setup.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using EltaTo.Revit.RoofPlus.Properties;

using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.Extentions.Licencing;


using System.Windows;

using EltaTo.Revit.RoofPlus;

using Ac.Mui;
using Ac.Mui.Utils;


using Ac.Gui;
using Ac.Products;
using Ac.Products.Licence;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class cCncAbout : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Init runs first, so the language is set before Localization.GetString is called
			// below.
			cAbout.Init();
			
            // The display name is passed as is and also fills the "cCncAbout" resource used as a
            // format string; an empty string stands in for the beta/alpha label.
            FramingToolAndCncAbout.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, "",
				CurrentComponent.Component.DisplayName, string.Format(Localization.GetString("cCncAbout"), CurrentComponent.Component.DisplayName));

			return Result.Succeeded;
		}
    }
}
