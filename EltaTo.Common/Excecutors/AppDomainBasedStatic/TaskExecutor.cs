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
        public static void ExecuteTaskModalOrModless(Action task, string modelessDomainName)
        {
            IExecutor<Action> executor = string.IsNullOrWhiteSpace(modelessDomainName)
                ? null
                : AppDomain.CurrentDomain.GetData(modelessDomainName) as IExecutor<Action>;
            if (executor != null)
            {
                executor.Execute(task);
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
