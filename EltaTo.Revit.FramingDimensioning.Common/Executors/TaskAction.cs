using System;
using Autodesk.Revit.UI;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;

namespace EltaTo.Revit.FramingDimensioning.Common.Executors
{
    /// <summary>
    /// One entry of a tool's quick menu: what it runs, its caption, the group (row) it is listed in,
    /// its tooltip and, for menus with pictures, the image file and its size in pixels.
    /// </summary>
    public class TaskAction
    {
        private readonly Action<UIApplication> _action;

        public TaskAction(Action<UIApplication> action, string name, string rowNumber, CustomTooltip tooltip)
        {
            _action = action;
            Name = name;
            Group = rowNumber;
            CustomTooltip = tooltip;
        }

        public TaskAction(Action<UIApplication> action, string name, string rowNumber, CustomTooltip tooltip, string imagePath, string imageSize)
            : this(action, name, rowNumber, tooltip)
        {
            ImagePath = imagePath;
            ImageSize = imageSize;
        }

        public string Name { get; }

        public string Group { get; }

        public CustomTooltip CustomTooltip { get; }

        public string ImagePath { get; }

        public string ImageSize { get; }

        public void Execute(UIApplication uiApplication)
        {
            _action(uiApplication);
        }
    }
}
