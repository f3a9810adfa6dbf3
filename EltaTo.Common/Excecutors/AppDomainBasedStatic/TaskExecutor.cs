using System;
using EltaTo.Common.Excecutors.Interfaces;

namespace EltaTo.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Runs model tasks for forms that can be shown modal or modeless. A modeless form registers its
    /// executor in the current AppDomain under its domain name; a task for that name goes to the
    /// executor, any other task (modal form, no name, nothing registered) runs at once.
    /// </summary>
    public static class TaskExecutor
    {
        /// <summary>The AppDomain name under which the framing tool's modeless windows find their executor.</summary>
        public const string ModellesFramingDomainName = "ModellesFramingTaskExecutor";

        /// <summary>
        /// Registers the executor of the framing command that opened a modeless window; a later
        /// command's executor replaces it.
        /// </summary>
        public static void SetModellesFramingTaskExecutor(Action<Action> execute)
        {
            AppDomain.CurrentDomain.SetData(ModellesFramingDomainName, execute);
        }

        /// <summary>
        /// The executor that runs model tasks of a framing window: the one registered under the
        /// name, else the framing command's, else one that runs a task at once.
        /// </summary>
        public static Action<Action> GetModellesFramingTaskExecutor(string modelessDomainName)
        {
            foreach (string name in new[] { modelessDomainName, ModellesFramingDomainName })
            {
                object registered = string.IsNullOrWhiteSpace(name) ? null : AppDomain.CurrentDomain.GetData(name);
                if (registered is IExecutor<Action> executor)
                {
                    return executor.Execute;
                }
                if (registered is Action<Action> execute)
                {
                    return execute;
                }
            }

            return task => task();
        }

        public static void ExecuteTaskModalOrModless(Action task, string modelessDomainName)
        {
            object registered = string.IsNullOrWhiteSpace(modelessDomainName)
                ? null
                : AppDomain.CurrentDomain.GetData(modelessDomainName);
            if (registered is IExecutor<Action> executor)
            {
                executor.Execute(task);
            }
            else if (registered is Action<Action> execute)
            {
                execute(task);
            }
            else
            {
                task();
            }
        }

        /// <summary>
        /// Same as ExecuteTaskModalOrModless; a registered executor raises the host's external event.
        /// </summary>
        public static void ExecuteTaskModalOrModlessWithExternalEvent(Action task, string modelessDomainName)
        {
            ExecuteTaskModalOrModless(task, modelessDomainName);
        }
    }
}
