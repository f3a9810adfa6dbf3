/*
 * Editor kinds for a rule parameter field, with zero meaning undefined.
 */
namespace EltaTo.Revit.Extentions.Common.Serializations.RuleParameters
{
    public enum RuleParameterConfigurationFieldType
    {
        Undefined = 0,
        Text = 1,
        ComboBox = 2,
        Boolean = 3,
        ComboBoxCell = 4,
    }
}
