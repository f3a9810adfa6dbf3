/*
 * One piece of a mark, either literal text or a parameter, told apart by Type.
 */
using EltaTo.Repository.Configuration.Interfaces;
using System;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
  #region SMConfigMarkPart

  [Serializable]
  public class SMConfigMarkPart
  {
    public enum PartType
    {
      NotDefined = 0,
      Text = 1,
      Parameter = 2
    }

    public PartType Type;
    public SMParameter Parameter;
    public string Text;

    #region Constructors

    /// <summary>
    /// Leaves Type as NotDefined with no text or parameter; XmlSerializer needs this constructor
    /// and fills the fields afterwards.
    /// </summary>
    public SMConfigMarkPart()
    {
    }

    public SMConfigMarkPart(string text)
    {
      this.Type = PartType.Text;
      this.Text = text;
    }

    public SMConfigMarkPart(SMParameter parameter)
    {
      this.Type = PartType.Parameter;
      this.Parameter = parameter;
    }

    #endregion Constructors
  }

  #endregion //SMConfigMarkPart
}
