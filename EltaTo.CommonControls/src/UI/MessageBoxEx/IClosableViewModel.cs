/*
 * Contract for view models that signal closing through a parameterless CloseEvent.
 */
using System;

namespace EltaTo.CommonControls.UI.MessageBoxEx
{
    public interface IClosableViewModel
    {
        event Action CloseEvent;
    }
}
