/*
 * Holds a mark definition as an ordered list of text and parameter parts, with an optional
 * Parameter, and copies those parts into form controls by position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
  #region SMConfigMark

  /// <summary>
  /// Mark for SortMark config in config panel
  /// </summary>
  [Serializable]
  public class SMConfigMark : List<SMConfigMarkPart>
  {
    #region Properties

    public SMParameter Parameter;

    #endregion

    #region Constructors

    public SMConfigMark()
    {
    }

    public SMConfigMark(SMParameter param) : this()
    {
      this.Parameter = param;
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Pairs control i with part i. Controls past the last part are left unchanged, and so are
    /// pairs whose kinds differ, such as a text part facing a combo box.
    /// </summary>
    public void ToControls(List<Control> controls)
    {
      for (int i = 0; i < controls.Count; i++)
      {
        Control ctrl = controls[i];

        if (i < this.Count)
        {
          SMConfigMarkPart part = this[i];

          if (ctrl is TextBox)
          {
            if (part.Type == SMConfigMarkPart.PartType.Text)
            {
              TextBox textBox = ctrl as TextBox;

              // Both branches assign part.Text as it is, so an empty or null text also clears the
              // box.
              if (part.Text != null && !String.IsNullOrEmpty(part.Text))
              {
                textBox.Text = part.Text;
              }
              else
              {
                textBox.Text = part.Text;
              }
            }
          }
          else if (ctrl is ComboBox)
          {
            if (part.Type == SMConfigMarkPart.PartType.Parameter)
            {
              ComboBox comboBox = ctrl as ComboBox;

              if (part.Parameter != null)
              {
                // Selects the item that ToListBoxItem returns for the part's parameter; a part
                // without a parameter clears the selection.
                comboBox.SelectedItem = part.Parameter.ToListBoxItem();
              }
              else
              {
                comboBox.SelectedItem = null;
              }
            }
          }
        }
      }
    }

    #endregion Methods
  }

  #endregion //SMConfigMark
}
