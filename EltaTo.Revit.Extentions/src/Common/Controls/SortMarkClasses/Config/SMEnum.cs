/*
 * Defines value tables for enumerated parameters, where each SMEnum maps an integer value to a
 * short mark and to a display name. SMEnums keys these tables by parameter ID, and its config
 * constructor adds the tables that suit the configuration's numbering type. The XmlInclude
 * attributes let XmlSerializer write and read the listed subclasses wherever the declared type is
 * the abstract SMEnum.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
  #region SMEnum

  [Serializable]
  [XmlInclude(typeof(SMEnumStructuralMaterialType))]
  [XmlInclude(typeof(SMEnumStructuralUsage))]
  [XmlInclude(typeof(SMEnumWallFunction))]
  public abstract class SMEnum
  {
    #region Get/set

    /// <summary>
    /// Keys are the integer values of the subclass's Values enum; Marks can be replaced, while
    /// Names can only be read.
    /// </summary>
    public abstract SerializableDictionary<int, string> Marks { get; set; }
    public abstract SerializableDictionary<int, string> Names { get; }

    #endregion //Get/set

    #region Methods

    /// <summary>
    /// Shallow copy: the clone shares the same Marks and Names dictionary objects, so an entry
    /// edited through one is seen through the other.
    /// </summary>
    public SMEnum Clone()
    {
      return (SMEnum)MemberwiseClone();
    }

    #endregion //Methods
  }

  [Serializable]
  public class SMEnums : SerializableDictionary<SMParameterId, SMEnum>
  {
    #region Constructors

    /// <summary>
    /// Constructor for SerializableDictionary, needed for deserialization
    /// </summary>
    public SMEnums() : base()
    {
    }

    /// <summary>
    /// Structural numbering types get material type and usage tables, and wall numbering gets a
    /// function table. Any other type, Standard included, leaves the dictionary empty.
    /// </summary>
    public SMEnums(SMConfig config) : this()
    {
      if (config.NumberingType == SMNumberingType.StructuralSubnumberingAndMarking
          || config.NumberingType == SMNumberingType.StructuralMarking)
      {
        this[config.PredefinedParameters.ParameterStructuralMaterialType.ID()] = new SMEnumStructuralMaterialType();
        this[config.PredefinedParameters.ParameterStructuralUsage.ID()] = new SMEnumStructuralUsage();
      }

      if (config.NumberingType == SMNumberingType.WallSubnumberingAndMarking)
      {
        this[config.PredefinedParameters.ParameterFunction.ID()] = new SMEnumWallFunction();
      }
    }

    #endregion //Constructors
  }

  [Serializable]
  public class SMEnumStructuralMaterialType : SMEnum
  {
    #region ValuesIntNames
    
    /// <summary>
    /// Each value is cast to int to serve as the key in Marks and Names.
    /// </summary>
    public enum Values
    {
      Undefined = 0,
      Steel = 1, //StructuralMaterialType.Steel
      Concrete = 2, //StructuralMaterialType.Concrete
      Wood = 3, //StructuralMaterialType.Wood
      Other = 4, //StructuralMaterialType.Other
      PrecastConcrete = 5 //StructuralMaterialType.PrecastConcrete
    }
    
    #endregion //ValuesIntNames

    #region MarksAndNames

    SerializableDictionary<int, string> _marks;

    /// <summary>
    /// Marked with "public" because needed for serialization. 
    /// </summary>
    public override SerializableDictionary<int, string> Marks
    {
      get { return _marks; }
      set { _marks = value; }
    }

    SerializableDictionary<int, string> _names;

    public override SerializableDictionary<int, string> Names
    {
      get { return _names; }
    }

    #endregion //MarksAndNames

    #region Constructors

    /// <summary>
    /// Fills localized marks and names for each material value. Undefined gets the fixed mark "NA"
    /// and no name, so Marks has six entries and Names five. When loading from XML this constructor
    /// runs first, so saved Marks assigned through the setter replace these defaults.
    /// </summary>
    public SMEnumStructuralMaterialType()
    {
      _marks = new SerializableDictionary<int, string>();
      _marks[(int) Values.Undefined] =
        "NA";
      _marks[(int) Values.Steel] = Localization.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Steel", "S");
      _marks[(int) Values.Concrete] =
        Localization.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Concrete", "C");
      _marks[(int) Values.Wood] = Localization.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Wood", "W");
      _marks[(int) Values.PrecastConcrete] =
        Localization.GetString("SortMark_SMEnumStructuralMaterialType_Mark_PrecastConcrete", "PC");
      _marks[(int) Values.Other] = Localization.GetString("SortMark_SMEnumStructuralMaterialType_Mark_Other", "O");

      _names = new SerializableDictionary<int, string>();
      _names[(int) Values.Steel] =
        Localization.GetString("SortMark_SMEnumStructuralMaterialType_Name_Steel", "Steel");
      _names[(int) Values.Concrete] =
        Localization.GetString("SortMark_SMEnumStructuralMaterialType_Name_Concrete", "Concrete");
      _names[(int) Values.Wood] = Localization.GetString("SortMark_SMEnumStructuralMaterialType_Name_Wood", "Wood");
      _names[(int) Values.PrecastConcrete] =
        Localization.GetString("SortMark_SMEnumStructuralMaterialType_Name_PrecastConcrete", "Precast Concrete");
      _names[(int) Values.Other] =
        Localization.GetString("SortMark_SMEnumStructuralMaterialType_Name_Other", "Other");
    }

    #endregion //Constructors
  }

  #endregion //SMEnum
}
