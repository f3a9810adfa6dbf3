/*
 * Chooses which configuration manager backs the smart-details window. When the global tool type's
 * IsMepHanges() returns true, a MepConfigurationsManager is created; otherwise a
 * ConfigManagerSettings is created. Both are returned through the same view-model interface, so
 * callers do not depend on which one they get.
 */
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public static class DetailsConfigManagerFactory
    {
        public static Repository.Configuration.IConfigManagerVM<VM.DetailsConfigurationTreeWindowVM> Create(
            SmartDetailsConfigurationType configType,
            UIApplication uiApp,
            TreeConfigMainWindow window,
            Document doc,
            bool isUpdate,
            List<SmartDetailHost> selectedElements,
            SmartDetailsConfiguration? externalConfigFromElement = null,
            bool isOneUpdate = false,
            bool canBeModless = true,
            EltaTo.Common.Excecutors.Implementations.ActionExecutor actionExecutor = null)
        {
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                // This branch does not pass the document or the action executor; the MEP manager
                // receives only the remaining arguments.
                return new MepConfigurationsManager(
                configType,
                uiApp,
                window,
                isUpdate,
                selectedElements,
                externalConfigFromElement,
                isOneUpdate,
                canBeModless);
            }

            // Every argument is forwarded in order, including doc and actionExecutor.
            return new ConfigManagerSettings(
                configType,
                uiApp,
                window,
                doc,
                isUpdate,
                selectedElements,
                externalConfigFromElement,
                isOneUpdate,
                canBeModless,
                actionExecutor);
        }
    }
}
