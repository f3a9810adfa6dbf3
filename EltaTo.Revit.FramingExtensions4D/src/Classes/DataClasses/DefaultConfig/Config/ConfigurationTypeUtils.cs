/*
 * Classifies ConfigurationType values with static predicates, some written as extension methods,
 * each comparing against fixed enum members. IsSidingConfiguration builds on
 * IsHorizontalSidingConfiguration, and IsSidingNoggings combines it with stud-type checks from
 * StudTypeUtilities.
 */
#region Usings

using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
#endregion

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

public static class ConfigurationTypeUtils
{
    public static bool IsSidingConfiguration(this ConfigurationType ct)
    {
        // True for Siding, through the horizontal check, and for VerticalSiding; false for every
        // other value.
        return IsHorizontalSidingConfiguration(ct) || ct == ConfigurationType.VerticalSiding;
    }

    public static bool IsHorizontalSidingConfiguration(this ConfigurationType ct)
    {
        return ct == ConfigurationType.Siding;
    }

    internal static bool IsFrameOrSecondary(ConfigurationType configurationType)
    {
        return configurationType == ConfigurationType.Wood || configurationType == ConfigurationType.SecondaryFrame;
    }

    public static bool IsOpeningSillHeaderExtensionsAllowed(ConfigurationType ct)
    {
        return ct == ConfigurationType.Wood || ct == ConfigurationType.SecondaryFrame || ct == ConfigurationType.WoodNailer;
    }

    public static bool IsVerticalSiding(ConfigurationType ct)
    {
        return ct == ConfigurationType.VerticalSiding;
    }

    public static bool IsMainFrame(this ConfigurationType ct)
    {
        return ct == ConfigurationType.Wood;
    }

    /// <summary>
    /// True only when the configuration is Siding or VerticalSiding and the stud type is a
    /// horizontal nogging or a single vertical nogging. For example, Wood with a horizontal nogging
    /// gives false.
    /// </summary>
    public static bool IsSidingNoggings(this ConfigurationType ct, StudType studsType)
    {
        if (ConfigurationTypeUtils.IsSidingConfiguration(ct) && (StudTypeUtilities.IsHorizontalNogging(studsType) || StudTypeUtilities.IsVerticalNoggingSingle(studsType)))
        {
            return true;
        }

        return false;
    }
}
