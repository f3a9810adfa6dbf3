using System.Collections.Generic;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
  /// <summary>
  /// The names of the fields and groups the user chose, as stored; a choice saved as a named
  /// configuration also carries the configuration's name and id.
  /// </summary>
  public class ElementFilterSelected
  {
    public List<string> Fields;

    public List<string> Groups;

    public string ConfigurationName;

    public string UID;

    /// <summary>
    /// The choice stored in the file, or null when there is none.
    /// </summary>
    public static ElementFilterSelected DeserializeXml(string fullPath)
    {
      return ApplicationData.DeserializeXmlFromPath(typeof(ElementFilterSelected), fullPath) as ElementFilterSelected;
    }

    /// <summary>
    /// Writes the configuration name into the choice stored in the file (an empty choice when the
    /// file holds none).
    /// </summary>
    public static void SetConfigurationName(string fullPath, string configurationName)
    {
      ElementFilterSelected stored = ReadOrCreate(fullPath);
      stored.ConfigurationName = configurationName;
      ApplicationData.SerializeXmlWithPath(stored, fullPath);
    }

    /// <summary>
    /// Same as SetConfigurationName, for the configuration's id.
    /// </summary>
    public static void SetConfigurationUID(string fullPath, string uid)
    {
      ElementFilterSelected stored = ReadOrCreate(fullPath);
      stored.UID = uid;
      ApplicationData.SerializeXmlWithPath(stored, fullPath);
    }

    private static ElementFilterSelected ReadOrCreate(string fullPath)
    {
      return DeserializeXml(fullPath) ?? new ElementFilterSelected { Fields = new List<string>(), Groups = new List<string>() };
    }
  }
}
