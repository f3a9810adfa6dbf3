/*
 * Dialog that shows the filter's groups and fields as two checked lists, ticked from the stored
 * choice passed in. OK overwrites that same object's Groups and Fields with the ticked names and
 * stores it through the filter, so the caller sees the new choice without reading it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;

namespace EltaTo.Revit.Extentions.BIDGUI.Forms
{
  /// <summary>
  /// Lets the user tick the groups and fields a bid data form shows. OK writes the ticks into the
  /// given choice and stores it under the filter's serialization name; Cancel changes nothing.
  /// </summary>
  public class FormConfgirueGrouping : Form
  {
    private readonly ElementFilter _filter;
    private readonly ElementFilterSelected _filterSelected;
    private CheckedListBox checkedListBoxGroups;
    private CheckedListBox checkedListBoxFields;
    private Button buttonOk;
    private Button buttonCancel;

    public FormConfgirueGrouping(ElementFilter filter, ElementFilterSelected filterSelected, string formCaption)
    {
      _filter = filter;
      _filterSelected = filterSelected;
      InitializeComponent();
      Text = formCaption;
      foreach (Group group in _filter.Groups ?? new List<Group>())
      {
        // A null group or field list on either object counts as empty. An entry is ticked when its
        // name appears in the stored choice.
        checkedListBoxGroups.Items.Add(new Item(group.Name, group.mlCode), _filterSelected.Groups != null && _filterSelected.Groups.Contains(group.Name));
      }
      foreach (Field field in _filter.Fields ?? new List<Field>())
      {
        checkedListBoxFields.Items.Add(new Item(field.Name, field.mlCode), _filterSelected.Fields != null && _filterSelected.Fields.Contains(field.Name));
      }
    }

    private void InitializeComponent()
    {
      checkedListBoxGroups = new CheckedListBox { Name = "checkedListBoxGroups", Dock = DockStyle.Fill, CheckOnClick = true };
      checkedListBoxFields = new CheckedListBox { Name = "checkedListBoxFields", Dock = DockStyle.Fill, CheckOnClick = true };
      buttonOk = new Button { Name = "buttonOk", Text = "OK", DialogResult = DialogResult.OK };
      buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("globalCaptionCancel"), DialogResult = DialogResult.Cancel };
      buttonOk.Click += buttonOk_Click;

      var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
      buttons.Controls.Add(buttonCancel);
      buttons.Controls.Add(buttonOk);

      var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
      layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
      layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
      layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
      layout.Controls.Add(checkedListBoxGroups, 0, 0);
      layout.Controls.Add(checkedListBoxFields, 1, 0);
      layout.Controls.Add(buttons, 0, 1);
      layout.SetColumnSpan(buttons, 2);

      Name = "FormConfgirueGrouping";
      ClientSize = new System.Drawing.Size(520, 420);
      StartPosition = FormStartPosition.CenterParent;
      AcceptButton = buttonOk;
      CancelButton = buttonCancel;
      Controls.Add(layout);
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
      // Checked names come out in list order. Only Item entries are ever added, so the cast holds.
      _filterSelected.Groups = checkedListBoxGroups.CheckedItems.Cast<Item>().Select(item => item.Name).ToList();
      _filterSelected.Fields = checkedListBoxFields.CheckedItems.Cast<Item>().Select(item => item.Name).ToList();
      _filter.SerializeSelected(_filterSelected);
    }

    /// <summary>
    /// A list entry: the name it stands for, shown by its localized caption.
    /// </summary>
    private class Item
    {
      public readonly string Name;
      private readonly string _caption;

      public Item(string name, string mlCode)
      {
        Name = name;
        string caption = string.IsNullOrEmpty(mlCode) ? null : Localization.GetString(mlCode);
        // Falls back to the name when there is no code or when the lookup yields an empty string.
        _caption = string.IsNullOrEmpty(caption) ? name : caption;
      }

      /// <summary>
      /// CheckedListBox displays each entry through ToString, so the list shows the caption while
      /// Name remains the stored key.
      /// </summary>
      public override string ToString() => _caption;
    }
  }
}
