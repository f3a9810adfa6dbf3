using System;
using Autodesk.Revit.UI;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;

namespace EltaTo.Revit.FramingDimensioning.Common.Executors
{
    /// <summary>
    /// One entry of a tool's quick menu: what it runs, its caption, the group it is listed in and
    /// its tooltip.
    /// </summary>
    public class TaskAction
    {
        private readonly Action<UIApplication> _action;

        public TaskAction(Action<UIApplication> action, string name, string group, CustomTooltip customTooltip)
        {
            _action = action;
            Name = name;
            Group = group;
            CustomTooltip = customTooltip;
        }

        public string Name { get; }

        public string Group { get; }

        public CustomTooltip CustomTooltip { get; }

        public void Execute(UIApplication uiApplication)
        {
            _action(uiApplication);
        }
    }
}
