/*
 * Hands out a configuration file repository of element measure rules, rooted at the application
 * data tool folder.
 */
using Autodesk.Revit.UI;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

public class ElementMeasureRuleRepositoryProvider : IProvider<IGetRepositoryWithMaybe<ElementMeasureRule>>
{
    UIApplication _uiApp;

    public ElementMeasureRuleRepositoryProvider(UIApplication uiApp) 
    { 
        _uiApp = uiApp;
    }

    public IGetRepositoryWithMaybe<ElementMeasureRule> Provide()
    {
        // Each call builds a separate repository instance over the same folder rather than reusing
        // one.
        return new ConfigurationFileRepository<ElementMeasureRule>(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder());
    }
}
