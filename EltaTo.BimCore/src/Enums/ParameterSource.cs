/*
 * Lists where a parameter's value comes from: calculated, instance, type, family or host, most
 * with a shared variant. Each Description text is what ParamInfoCustom returns as its source name,
 * and for a source not treated as custom, with no parameter attached, it follows the name after "
 * : ".
 */
using System.ComponentModel;

namespace EltaTo.BimCore.Enums
{
    #region ParameterSource
    /// <summary>
    /// Represents a source of Revit Built in or custom/calculated parameter.
    /// </summary>
    public enum ParameterSource
    {
        /// <summary>
        /// NotDefined is the default, and ParamInfoCustom then shows only the bare name.
        /// </summary>
        [Description("N/A")]
        NotDefined,

        [Description("Calculated to ")]
        Calculated,

        [Description("Calculated to Instance")]
        CalculatedInstance,

        [Description("Calculated to Type")]
        CalculatedType,
        
        [Description("Calculated to Family")]
        CalculatedFamily,

        [Description("Calculated to shared Instance")]
        CalculatedInstanceShared,

        [Description("Calculated to shared Type")]
        CalculatedTypeShared,


        [Description("Calculated to shared Family")]
        CalculatedFamilyShared,

        /// <summary>
        /// Values are numbered implicitly by position, so inserting one in the middle renumbers all
        /// that follow.
        /// </summary>
        [Description("Instance")]
        Instance,

        [Description("Instance (Shared)")]
        InstanceShared,


        [Description("Type")]
        Type,


        [Description("Type (Shared)")]
        TypeShared,

        [Description("Family")]
        Family,

        [Description("Family (Shared)")]
        FamilyShared,

        [Description("Host Instance")]
        HostInstance,

        [Description("Host Instance (Shared)")]
        HostInstanceShared,

        [Description("Host Type")]
        HostType,

        [Description("Host Type (Shared)")]
        HostTypeShared,

        [Description("Host Family")]
        HostFamily,

        [Description("Host Family (Shared)")]
        HostFamilyShared,
    }
    #endregion
}
