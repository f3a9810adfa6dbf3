using System.ComponentModel;
using System.Windows.Threading;

namespace EltaTo.Wpf.Controls.CustomControls.ToolTips
{
    /// <summary>
    /// The tooltip of a menu entry: a title and a longer description, which the menu can collapse.
    /// </summary>
    public class CustomTooltip : INotifyPropertyChanged
    {
        public CustomTooltip(string title, string longTooltip)
        {
            Title = title;
            LongTooltip = longTooltip;
        }

        public string Title { get; }

        public string LongTooltip { get; }

        /// <summary>
        /// A Visibility name the tooltip's description is bound to.
        /// </summary>
        public string LongTooltipVisibility { get; set; } = "Visible";

        public bool HasLongTooltip()
        {
            return !string.IsNullOrWhiteSpace(LongTooltip);
        }

        /// <summary>
        /// Tells the bindings that the visibility changed once the dispatcher is idle, so an open
        /// tooltip is redrawn after it finished opening.
        /// </summary>
        public void DelayedOnPropertyChanged()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                new System.Action(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LongTooltipVisibility)))));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
