using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.Common.Executors
{
    /// <summary>
    /// The tasks a floating menu lists, taken once from the menu's model each time they are asked
    /// for, so one list holds the same task objects throughout.
    /// </summary>
    public class TaskActionsProvider : IProvider<IEnumerable<TaskAction>>
    {
        private readonly IEnumerable<TaskAction> _taskActions;

        public TaskActionsProvider(IEnumerable<TaskAction> taskActions)
        {
            _taskActions = taskActions;
        }

        public IEnumerable<TaskAction> Provide()
        {
            return _taskActions.ToList();
        }
    }
}
