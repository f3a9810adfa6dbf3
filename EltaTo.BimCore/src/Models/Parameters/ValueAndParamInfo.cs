using EltaTo.BimCore.Models.Parameters;
using System.Diagnostics;

namespace EltaTo.BimCore.Models.Parameters
{
    
    #region "ValueAndParamInfo"
    /// <summary>
    /// Instance of a value with param info. Param info holds name, uid
    /// and also converting and value provider for element/family
    /// </summary>
    [DebuggerDisplay("P = {P}, Value = {Value}")]
    public class ValueAndParamInfo
    {
        /// <summary>
        /// Raw value as it was read or is to be written; whether it is in API or UI form is up to
        /// the caller.
        /// </summary>
        public object? Value { get; set; }

        /// <summary>
        /// Parameter description that owns the value. It may be null when the value has no known
        /// parameter.
        /// </summary>
        public IParamInfo? P { get; set; }
    }
    #endregion
}
