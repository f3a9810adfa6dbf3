/*
 * Stores which settings expanders are open and saves or loads that state as the file
 * UiExpandedState.xml through the application data utility. Every expander is open by default.
 */
using System;
using System.Windows.Forms;
using EltaTo.Utilities;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

/// <summary>
/// Состояния экспандеров
/// </summary>
public class SmartDetailsUiState
{
  public bool MainSettingsExpanded { get; set; } = true;
  public bool ConnectionSettingsExpanded { get; set; } = true;
  public bool FilterSettingsExpanded { get; set; } = true;
  public bool SpacingSettingsExpanded { get; set; } = true;
  
  public void Persist()
  {
    // Any failure while writing is swallowed, so saving never interrupts the caller.
    try
    {
      AppDomainUtils.ApplicationData.SerializeXml(this, "UiExpandedState.xml");
    }
    catch (Exception e)
    {
    }
  }

  public static SmartDetailsUiState GetPersisted()
  {
    SmartDetailsUiState state = null;
    try
    {
      state = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SmartDetailsUiState), "UiExpandedState.xml") as SmartDetailsUiState;
    }
    catch (Exception e)
    {
    }

    // When reading fails or yields no state object, defaults with every expander open are
    // returned.
    return state ?? new SmartDetailsUiState();
  }
}
