/*
 * Holds the order in which tree node types are placed, and falls back to a fixed default sequence
 * when none has been set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

public class SmartDetailsPlacementOrder
{
  public List<SmartDetailsTreeNodeType> Order { get; set; }

  /// <summary>
  /// Returns a new list on each call, so callers may change it without affecting later defaults.
  /// </summary>
  public static List<SmartDetailsTreeNodeType> GetDefaultOrder()
  {
    return new List<SmartDetailsTreeNodeType>
    {
      SmartDetailsTreeNodeType.HorizontalLineSideRules,
      SmartDetailsTreeNodeType.LineEndRules,
      SmartDetailsTreeNodeType.LineHeightRules,
      SmartDetailsTreeNodeType.LineHeightRulesCopy,
      SmartDetailsTreeNodeType.VerticalLineSideRules,
      SmartDetailsTreeNodeType.PointSideRules,
      SmartDetailsTreeNodeType.PointEndRules,
      SmartDetailsTreeNodeType.PointHeightRules,
      SmartDetailsTreeNodeType.ConfigurationGroup
    };
  }
  
  public void Init()
  {
    // Only a null order is replaced; an empty list is kept as it is.
    if (Order == null)
    {
      Order = GetDefaultOrder();
    }
  }
}
