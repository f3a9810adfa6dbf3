/*
 * Holds a UI group caption's display name and two image paths, all kept out of XML serialization.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;

public class UiGroupCaption : INotifyPropertyChanged
{
  private string displayName = "";
  private string displayImage = "";
  private string displayImageSecondary = "";

  [XmlIgnore]
  public string DisplayName
  {
    get => displayName;
    set => displayName = value;
  }

  [XmlIgnore]
  public string DisplayImage
  {
    get => displayImage;
    set => displayImage = value;
  }

  [XmlIgnore]
  public string DisplayImageSecondary
  {
    get => displayImageSecondary;
    set => displayImageSecondary = value;
  }

  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// Protected and not called by these setters, so only derived classes raise notifications.
  /// </summary>
  protected void OnPropertyChanged(string name)
  {
    var handler = PropertyChanged;
    if (handler != null)
      handler(this, new PropertyChangedEventArgs(name));
  }
}
