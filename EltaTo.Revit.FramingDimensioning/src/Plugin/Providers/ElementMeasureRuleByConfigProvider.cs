/*
 * Resolves one element measure rule from a repository, using the name that a freshly constructed
 * default rule carries as the lookup key.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

public class ElementMeasureRuleByConfigProvider : IProvider<ElementMeasureRule>
{
    IGetRepositoryWithMaybe<ElementMeasureRule> _repository;
    string _ruleName;
    public ElementMeasureRuleByConfigProvider(IGetRepositoryWithMaybe<ElementMeasureRule> repository)
    { 
        this._repository = repository;
        var defaultRule = new ElementMeasureRule();
        this._ruleName = defaultRule.Name;
    }

    public ElementMeasureRule Provide()
    {
        var hasRule = _repository.Get(_ruleName);

        // When no rule is stored under that name, a new default rule is returned instead of an
        // empty result.
        if(hasRule.HasValue == false)
        {
            return new();
        }

        return hasRule.Value;
    }
}
