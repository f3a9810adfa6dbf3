/*
 * Describes a tree-view tab: tag, display name, visibility, inner and outer image strings, an
 * untyped Data payload and a notification-circle flag, with change notification.
 */
using System.ComponentModel;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    public interface ITreeViewTabProvider : INotifyPropertyChanged
    {
        string TAG { get; set; }
        string DisplayName { get; set; }
        bool IsVisible { get; set; }
        string TabInnerImage { get; set; }
        string TabOutterImage { get; set; }
        object Data { get; set; }
        bool ShowNotificationCircle { get; set; }
    }
}
