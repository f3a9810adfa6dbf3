/*
 * Lets the user drag rule tabs in the tree-config window's tab control and keeps the rule order in
 * step with them. After the default GongSolutions drop has moved the tab, the same rule is moved
 * inside the configuration's Rules list. Nothing happens unless the window's Nodes is a
 * DetailsConfigurationTreeWindowVM and the dragged item provides a rule.
 */
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

public class SmartDetailsTabDragDrop : DefaultDropHandler
{
    private readonly TreeConfigMainWindow _window;

    public SmartDetailsTabDragDrop(TreeConfigMainWindow window)
    {
        _window = window;
        EnableTabsDragDrop();
    }

    private void EnableTabsDragDrop()
    {
        DragDrop.SetIsDragSource(_window.tc, true);
        DragDrop.SetIsDropTarget(_window.tc, true);
        DragDrop.SetDropHandler(_window.tc, this);
    }

    public override void Drop(IDropInfo dropInfo)
    {
        base.Drop(dropInfo);
        try
        {
            var rule = (dropInfo.Data as ITreeViewTabProvider)?.Data;
            if ((_window.Nodes as DetailsConfigurationTreeWindowVM)?.SAS is {} sas && rule != null)
            {
                var oldIndex = sas.Rules.FindIndex(r => r == rule);
                if (oldIndex >= 0)
                {
                    // The rule is moved to the drop index so the rule order follows the tab order.
                    var newIndex = dropInfo.InsertIndex;
                    // InsertIndex counts positions before the removal, so a later target moves
                    // back by one. For example, moving index 1 to InsertIndex 4 in five rules
                    // gives 3. The result is then clamped to the bounds of the list.
                    if (oldIndex < newIndex) newIndex--;
                    if (newIndex > sas.Rules.Count - 1) newIndex = sas.Rules.Count - 1;
                    if (newIndex < 0) newIndex = 0;
                    var moved = sas.Rules[oldIndex];
                    sas.Rules.RemoveAt(oldIndex);
                    sas.Rules.Insert(newIndex, moved);
                }
            }
        }
        catch { }
    }
}
