/*
 * Clears the ReverseBeam detail flag on rules where it no longer applies. If the configuration's
 * built-in category is not structural framing, every checked rule is cleared. For structural
 * framing, only rules whose connection type is an LT join are cleared. Exceptions are swallowed.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public class ReverseBeamTopByProjectMigrator
    {
        public void Migrate(SmartDetailsConfiguration config)
        {
            try
            {
                // migrate only if exists reverse beam setting
                if (config != null)
                {
                    // Only rules with the flag set are collected, so the category check runs only
                    // when at least one rule needs attention.
                    List<SDRule> reverseChecked =  config.GetAllConfigRules().Where(rule => rule.DetailSettings.ReverseBeam).ToList();
                    if (reverseChecked.Any())
                    {
                        // Example: a structural framing configuration with two checked rules, one
                        // an LT join and one not, keeps the flag on the second rule only.
                        if (config.GetBuiltInCategoryOfConfiguration() != BuiltInCategory.OST_StructuralFraming)
                        {
                            reverseChecked.ForEach(rule =>
                                rule.DetailSettings.ReverseBeam = false);
                        }
                        else
                        {
                             //lt joins are not base elements any more, so remove checkbox
                            reverseChecked.Where(rule => rule.ConnTypeSettings.ConnectionType.IsLtJoins()) 
                                 .ForEachExt(rule => rule.DetailSettings.ReverseBeam = false);
                        }

                    }
                }
            }
            catch
            {
                //ignored
            }

        }
    }
}
