/*
 * Places a WinForms check box on a TableLayoutPanel and passes its checked state to a callback
 * given at construction. The last state is kept in a static field, so every check box built by
 * InitCheckBox starts in that state. The controller also holds the schedulable fields read for a
 * category selection. InitCheckBox must run before OnCheckChanged or GetWidth use the check box.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    public class SchedulableFieldColorController
    {
        /// <summary>
        /// Static, so the state is shared by all controllers and carries over when the controls are
        /// rebuilt.
        /// </summary>
        public static bool _isChecked = false;

        private CheckBox _cbColorSchedulableFields = null;

        private Action<bool> _onCheckChenged;
        public IList<SchedulableField> SchedulableFields;

        public SchedulableFieldColorController(Action<bool> onCheckChenged)
        {
            _onCheckChenged = onCheckChenged;
        }

        /// <summary>
        /// Removing the named check box first keeps repeated refreshes from adding duplicates; the
        /// new one goes into the last column of row 0. Any failure is swallowed.
        /// </summary>
        public void RefreshControls(TableLayoutPanel hostControl)
        {
            try
            {
                if (hostControl.Controls.ContainsKey("checkBoxScheduleColors"))
                {
                    hostControl.Controls.RemoveByKey("checkBoxScheduleColors");
                }
                hostControl.Controls.Add(InitCheckBox(), hostControl.ColumnCount - 1, 0);

            }
            catch { }
        }

        /// <summary>
        /// The handler is attached before Checked is set, so with _isChecked true the new box fires
        /// OnCheckChanged and the callback at once; with false nothing fires, since a new box is
        /// already unchecked.
        /// </summary>
        public CheckBox InitCheckBox()
        {
            _cbColorSchedulableFields = new CheckBox();
            _cbColorSchedulableFields.Name = "checkBoxScheduleColors";
            _cbColorSchedulableFields.Text = Ac.Mui.Localization.GetString("checkBoxScheduleColors");
            _cbColorSchedulableFields.AutoSize = true;
            _cbColorSchedulableFields.Anchor = AnchorStyles.Left;
            _cbColorSchedulableFields.CheckedChanged += OnCheckChanged;
            _cbColorSchedulableFields.Checked = _isChecked;

            return _cbColorSchedulableFields;
        }
        public void RefreshControlsBidData(TableLayoutPanel hostControl, int column, int row)
        {
            hostControl.Controls.Add(InitCheckBox(), column, row);

        }
        /// <summary>
        /// With no callback the static state is not updated either.
        /// </summary>
        public void OnCheckChanged(object sender, EventArgs e)
        {
            if (_onCheckChenged != null)
            {
                _isChecked = _cbColorSchedulableFields.Checked;
                _onCheckChenged.Invoke(_cbColorSchedulableFields.Checked);
            }
        }

        /// <summary>
        /// Returns 0 before InitCheckBox has run.
        /// </summary>
        public int GetWidth()
        {
            try
            {
                if (_cbColorSchedulableFields != null)
                    return _cbColorSchedulableFields.Width;
            }
            catch { }
            return 0;
        }
        /// <summary>
        /// More than one category passes InvalidElementId instead of a category id; a null list
        /// leaves SchedulableFields unchanged, and an empty list throws on categories[0].
        /// </summary>
        public void ExtractSchedulableFields(Document doc, List<Category> categories)
        {
            if (categories != null)
            {
                if (categories.Count > 1)
                {
                    SchedulableFields = ScheduleManager.GetCategorySchedulableFields(doc, ElementId.InvalidElementId);

                }
                else
                {
                    SchedulableFields = ScheduleManager.GetCategorySchedulableFields(doc, categories[0].Id);

                }
            }
        }
    }
}
