/*
 * Kinds of param info; Undefined is 0, the default value.
 */
namespace EltaTo.BimCore.Enums
{
    #region "ParamInfo Types"
    public enum ParamInfoType
    {
        Undefined,
        Internal,
        CalculatedCustom,
    }

    #endregion
}
