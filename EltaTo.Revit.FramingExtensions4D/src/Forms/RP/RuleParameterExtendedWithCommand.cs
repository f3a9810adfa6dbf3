/*
 * Adds a command and its button caption to a rule parameter. Command is excluded from XML
 * serialization and raises no change notification, while CommandCaption notifies through the
 * inherited OnPropertyChanged.
 */
using System.Windows.Input;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
  public class RuleParameterExtendedWithCommand : RuleParameterExtended
  {
    private ICommand _command;
    private string _commandCaption;
    /// <summary>
    ///   Команда 
    /// </summary>
    [XmlIgnore]
    public ICommand Command
    {
      get => _command;
      set => _command = value;
    }
    /// <summary>
    ///   Надпись на кнопке
    /// </summary>
    public string CommandCaption
    {
      get => _commandCaption;
      set
      {
        _commandCaption = value;
        OnPropertyChanged("CommandCaption");
      }
    }

  }
}
