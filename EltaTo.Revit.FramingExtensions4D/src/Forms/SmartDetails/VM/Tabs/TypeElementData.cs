/*
 * Carries UI-only data for a type element: two image paths and a Y side offset flag, none of which
 * XmlSerializer writes. It raises change notifications through a method that also calls an
 * overridable hook.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

public class TypeElementData : INotifyPropertyChanged
{
  
  #region DISPLAY CAPTIONS for UI
  
  #region FAMILY

  private string displayImage = "";
  
  [XmlIgnore]
  public string DisplayImage
  {
    get => displayImage;
    set => displayImage = value;
  }
  
  #endregion
  
  #region FAMILY_SECONDARY

  private string displayImageSecondary = "";

  [XmlIgnore]
  public string DisplayImageSecondary
  {
    get => displayImageSecondary;
    set => displayImageSecondary = value;
  }

  #endregion

  #endregion

  public TypeElementData()
  {
  }

  [XmlIgnore] 
  public bool IsEnabledYSideOffset
  {
    get => _isEnabledYSideOffset;
    set
    {
      _isEnabledYSideOffset = value;
      OnPropertyChanged("IsEnabledYSideOffset");
    }
  }

  private bool _isEnabledYSideOffset;

  /// <summary>
  /// True when the value has no fractional part and lies in the int range. 3.0 gives true; 3.5
  /// casts to 3 and gives false; NaN gives false because it equals nothing.
  /// </summary>
  public static bool IsInt32(double value)
  {
    return value == (int)value && value >= int.MinValue && value <= int.MaxValue;
  }

  #region IMPLEMENTING INotifyPropertyChanged
  
  // Register this to listen for PropertyChanged events...
  public event PropertyChangedEventHandler PropertyChanged;
  
  // Invoke the Notify method to set the current property to be updated with 
  // current data value set in the object directly  
  public void OnPropertyChanged(string name)
  {
    var handler = PropertyChanged;
    if (handler != null)
      handler(this, new PropertyChangedEventArgs(name));
    // The hook runs even when no handler is subscribed, so derived classes see every change.
    PropertyChangedMY(this, new PropertyChangedEventArgs(name));
  }
  
  public virtual void PropertyChangedMY(object sender, PropertyChangedEventArgs e)
  {
  }
  
  #endregion IMPLEMENTING INotifyPropertyChanged
}
