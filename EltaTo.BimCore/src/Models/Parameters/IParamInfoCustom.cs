using Autodesk.Revit.DB;

namespace EltaTo.BimCore.Models.Parameters
{
    /// <summary>
    /// Custom parameter which can be substituted by an actual parameter info
    /// </summary>
    public interface IParamInfoCustom : IParamInfo
    {
        /// <summary>
        /// Extra names that also count as a match in equality when the sources correspond.
        /// </summary>
        List<string>? AlternativeNames { get; set; }

        BuiltInParameter OriginalBiP { get; set; }

        /// <summary>
        /// Attaches the real parameter that this custom one then stands for.
        /// </summary>
        void SetActualParamInfo(IParamInfo pi);

        IParamInfo? GetActualParamInfo();
    }
}
