/*
 * Shows the product's About information once the add-in's language, app domain and culture have
 * been prepared. Init is public and static so other commands can share the same setup; cCncAbout
 * calls it before showing its own About window.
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
	public class cAbout : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Setup runs before the About window is requested.
			Init();

			// Passed to the dialog as the beta/alpha label; it is empty here.
			string betaAlphaText = "";

			// The licence-button option comes from LicencingManager.ShowLicButton.
			Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, betaAlphaText, LicencingManager.ShowLicButton);

			return Result.Succeeded;
		}

		public static void Init()
		{
			// The language is chosen, with "en" as the argument, before InitAppDomain is called
			// below.
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

			// The app domain receives the product and sub-product resource strings and the help
			// URL from cEHelp.GetHelpUrl.
			ConfigAppDomain.InitAppDomain(Localization.Language, Properties.Resources.ApplicationData_ProductG51, Properties.Resources.ApplicationData_SubProductG51, cEHelp.GetHelpUrl());

			// The culture reset comes last, after the app domain is initialised.
			Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
		}
	}
}
