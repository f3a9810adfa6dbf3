namespace EltaTo.Common.ResultMonad
{
    /// <summary>
    /// Outcome of an operation. The parts import this namespace and call none of its members.
    /// </summary>
    public sealed class Result<T>
    {
    }
}
