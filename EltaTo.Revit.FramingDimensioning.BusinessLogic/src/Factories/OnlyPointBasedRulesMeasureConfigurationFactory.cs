/*
 * Provides a factory subtype whose Create returns exactly the configuration
 * DefaultMeasureConfigurationFactory builds, using the view arrays set up by the base constructor.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories
{
  public class OnlyPointBasedRulesMeasureConfigurationFactory : DefaultMeasureConfigurationFactory
  {
    public OnlyPointBasedRulesMeasureConfigurationFactory()
    {
    }

    public override MeasureConfiguration Create(string name)
    {
      return base.Create(name);
    }
  }
}
