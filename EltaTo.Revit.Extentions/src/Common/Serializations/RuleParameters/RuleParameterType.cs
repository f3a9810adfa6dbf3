namespace EltaTo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// What a number parameter measures, so its text is read back in the right units.
    /// </summary>
    public enum RuleParameterType
    {
        Undefined = 0,
        Length = 1,
        Angle = 2,
    }
}
