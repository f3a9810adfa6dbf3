/*
 * A list-box collector for SMParameters. Assigning AllParameters or SelectedParameters converts
 * the values into items for the base MyListBoxCollector. When the base raises ItemsChanged or
 * ItemsOrderChanged, InitializeComponent wires those events to handlers here. The handlers rebuild
 * the selected SMParameters from SelectedItems and raise ParametersChanged or
 * ParametersOrderChanged. Button and label texts come from localized resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using static Ac.Mui.Localization;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
  public class SMParameterCollector : MyListBoxCollector
  {
    private SMParameters _allParams;
    private SMParameters _selectedParams;
    public bool HaveToleration;

    public delegate void ParametersChangedEventHandler();

    public delegate void ParametersOrderChangedEventHandler();

    public event ParametersChangedEventHandler ParametersChanged;
    public event ParametersOrderChangedEventHandler ParametersOrderChanged;

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SMParameters AllParameters
    {
      get { return _allParams; }
      set
      {
        _allParams = value;
        AllItems = _allParams.ToMyListBoxItems();
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SMParameters SelectedParameters
    {
      get { return _selectedParams; }
      set
      {
        _selectedParams = value;
        // Stores the caller's instance; later selection changes are written back into this same
        // object.
        SelectedItems = _selectedParams.ToMyListBoxItems();
      }
    }

    private void SMParameterCollector_Load(object sender, EventArgs e)
    {
      SetMultiLanguage();
    }

    private void ListBoxCollectorItemsChanged()
    {
      // Clears and refills the existing collection instead of replacing it, so a caller holding
      // the object passed to SelectedParameters sees the new selection. SelectedParameters must be
      // set before the base raises this event, or _selectedParams is null here.
      _selectedParams.Clear();
      _selectedParams.AddRange(new SMParameters(SelectedItems));
      if (ParametersChanged != null)
      {
        ParametersChanged();
      }
    }

    /// <summary>
    /// Same refresh as for membership changes, but it raises the order event so listeners can tell
    /// a reorder from an add or remove.
    /// </summary>
    private void ListBoxCollectorItemsOrderChanged()
    {
      _selectedParams.Clear();
      _selectedParams.AddRange(new SMParameters(SelectedItems));
      if (ParametersOrderChanged != null)
      {
        ParametersOrderChanged();
      }
    }

    private void SetMultiLanguage()
    {
      LabelAvailableItems.Text = GetString(@"SMParameterCollector_LabelAvailableItems");
      LabelSelectedItems.Text = GetString(@"SMParameterCollector_LabelSelectedItems");
      ButtonAdd.Text = GetString(@"SMParameterCollector_ButtonAdd");
      ButtonRemove.Text = GetString(@"SMParameterCollector_ButtonRemove");
      ButtonMoveUp.Text = GetString(@"SMParameterCollector_ButtonMoveUp");
      ButtonMoveDown.Text = GetString(@"SMParameterCollector_ButtonMoveDown");
    }
    private void InitializeComponent()
    {
            this.SuspendLayout();
            // 
            // SMParameterCollector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "SMParameterCollector";
            this.ItemsChanged += new EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses.MyListBoxCollector.ItemsChangedEventHandler(this.ListBoxCollectorItemsChanged);
            this.ItemsOrderChanged += new EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses.MyListBoxCollector.ItemsOrderChangedEventHandler(this.ListBoxCollectorItemsOrderChanged);
            this.ResumeLayout(false);

    }

        public SMParameterCollector()
    {
      InitializeComponent();

      // Labels are localized at construction only when the control is not in design mode.
      if (!DesignMode)
      {
        SetMultiLanguage();
      }
    }
  }
}
