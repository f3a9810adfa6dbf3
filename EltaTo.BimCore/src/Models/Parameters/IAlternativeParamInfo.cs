using EltaTo.BimCore.Models.BimElement;

namespace EltaTo.BimCore.Models.Parameters
{
    /// <summary>
    /// Parameter info which picks one of several alternative parameters for an element
    /// </summary>
    public interface IAlternativeParamInfo : IParamInfo
    {
        List<IParamInfo> AlternativeParams { get; set; }

        /// <summary>
        /// Chooses which alternative parameter applies to the given element.
        /// </summary>
        IParamInfo GetParameter(IBimElement element);
    }
}
