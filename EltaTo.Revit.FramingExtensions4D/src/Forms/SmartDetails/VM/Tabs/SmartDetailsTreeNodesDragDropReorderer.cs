/*
 * Turns on drag-and-drop for a tree element and sorts tree nodes by the placement order. It
 * matches each node's TAG against the enum name of each order entry.
 */
using System.Linq;
using System.Windows;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Wpf.Extensions.ObservableCollections;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

/// <summary>
/// ENABLES DRAG DROP ТАБОВ И ИХ ПЕРЕУПОРЯДОЧИВАНИЕ
/// </summary>
public class SmartDetailsTreeNodesDragDropReorderer
{
  private readonly SmartDetailsPlacementOrder _placementOrder;
  
  public SmartDetailsTreeNodesDragDropReorderer(SmartDetailsPlacementOrder placementOrder)
  {
    _placementOrder = placementOrder;
  }
  
  public static void EnableDragDropOrdering(UIElement tree)
  {
    GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(tree, true);
    GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(tree, true);
  }

  /// <summary>
  /// For each order entry, the first node with that tag is moved out of the list. Nodes with no
  /// matching entry follow in their original order. For order [A, B] and nodes [X, B, A], the
  /// result is [A, B, X].
  /// </summary>
  public ObservableCollectionEx<TreeViewNodeProvider> Reorder(ObservableCollectionEx<TreeViewNodeProvider> treeNodes)
  {
    _placementOrder.Init();
    
    var list = treeNodes.ToList();
    
    var ordered = new ObservableCollectionEx<TreeViewNodeProvider>();
    foreach (var tag in _placementOrder.Order)
    {
      var index = list.FindIndex(x => x.TAG == tag.ToString());

      if (index != -1)
      {
        ordered.Add(list[index]);
        list.RemoveAt(index);
      }
    }
    list.ForEach(x => ordered.Add(x));

    return ordered;
  }
}
