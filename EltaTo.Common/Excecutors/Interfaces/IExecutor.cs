namespace EltaTo.Common.Excecutors.Interfaces
{
    /// <summary>
    /// Runs a task where the model may be changed (directly, or queued for the host's external event).
    /// </summary>
    public interface IExecutor<T>
    {
        void Execute(T task);
    }
}
