using EltaTo.Common.ValueChecking;

namespace EltaTo.BimCore.Services.Parameters.ValueChecking
{
    /// <summary>
    /// The checker in place when a parameter's values need no checking.
    /// </summary>
    public class EmptyValueChecker : IValueCheckForObject
    {
    }
}
