using System;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingDimensioning.Common.Executors
{
    /// <summary>
    /// Runs an action on the host application, where the model may be changed, and reports whether
    /// it succeeded.
    /// </summary>
    public interface IExecutor
    {
        void Execute(Action<UIApplication> action, Action<bool> finished);
    }
}
