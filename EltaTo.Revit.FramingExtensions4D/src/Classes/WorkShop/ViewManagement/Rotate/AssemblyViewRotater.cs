using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>
    /// Turns a new assembly section view as its view configuration asks: seen from the other
    /// side, or its content turned a quarter or a half turn within the sheet.
    /// </summary>
    public class AssemblyViewRotater
    {
        private readonly RevitAssemblyViewType _viewType;
        private readonly AssemblyViewConfigItem _configItem;

        public AssemblyViewRotater(RevitAssemblyViewType viewType, AssemblyViewConfigItem configItem)
        {
            _viewType = viewType;
            _configItem = configItem;
        }

        /// <summary>
        /// The section looks at the assembly from the opposite side: its view and right
        /// directions turn round, its up direction stays.
        /// </summary>
        public void FlipSectionViewer180(ViewSection section)
        {
            if (section == null)
            {
                return;
            }

            section.ViewDirection = section.ViewDirection.Negate();
            section.RightDirection = section.RightDirection.Negate();
        }

        /// <summary>
        /// Turns the content of a new section view by the configured rotation. An updated view
        /// keeps the turn it was given when it was made, so it is not turned again.
        /// </summary>
        public void RotateViewSection(View view, AssemblyViewConfig config, AssemblyData assemblyData, bool isUpdate, bool isMakeshifAssembly)
        {
            if (isUpdate || !(view is ViewSection) || _configItem == null)
            {
                return;
            }

            var up = view.UpDirection;
            var right = view.RightDirection;
            switch (_configItem.ViewSectionRotationType.MigrateMinusRotate180IfNeeded())
            {
                case ViewSectionRotation.Clockwise:
                    view.UpDirection = right.Negate();
                    view.RightDirection = up;
                    break;
                case ViewSectionRotation.CounterClockwise:
                    view.UpDirection = right;
                    view.RightDirection = up.Negate();
                    break;
                case ViewSectionRotation.Rotate180:
                    view.UpDirection = up.Negate();
                    view.RightDirection = right.Negate();
                    break;
            }
        }
    }
}
