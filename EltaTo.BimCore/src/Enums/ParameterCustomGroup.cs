using System.ComponentModel;

using Autodesk.Revit.DB;

namespace EltaTo.BimCore.Enums
{
    #region ParameterCustomGroup
    /// <summary>
    /// Represents a custom parameter group stored somewhere in the model. 
    /// </summary>
    public enum ParameterCustomGroup
    {
        /// <summary>
        /// The Description text is the group label shown to users.
        /// </summary>
        [Description("Group Common")]
        Common,


        /// <summary>
        /// Groups parameters that mean the same thing across different families, even though they
        /// have different guids.
        /// </summary>
        [Description("Group Selected Parameters")]
        SelectedParameters  // E.g. different manufacturer have parameters which belong to this group, whilst the actual parameters are different, types or at least shared guids
        // require different guids even though parameter constitutes the same group
    }
    #endregion
}
