using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.Extentions.VB.InsertElements
{
    /// <summary>
    /// The choices behind a bid of the model's elements: which categories are taken and which
    /// fields their elements are grouped by, asked of the user in check-list dialogs.
    /// </summary>
    public class InsertElements
    {
        private static readonly string[] ElementFields = { "Level", "Category", "RoomNumber", "RoomName", "Department" };

        private readonly UIApplication _uiApp;

        public zaltezaChoosedCategories categoriesAndGroups = new zaltezaChoosedCategories();

        /// <summary>
        /// transactionGroupName and transactionName name the transactions the caller's model
        /// changes run under; choosing categories and fields changes nothing in the model, so
        /// none is opened here.
        /// </summary>
        public InsertElements(UIApplication uiApp, string transactionGroupName, string transactionName = "")
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// Asks for the fields to group by, offering the element fields (Level, Category,
        /// RoomNumber, RoomName, Department) and the parameter names of the chosen categories'
        /// elements, the current grouping fields checked and listed first. On OK the checked
        /// fields, in list order, become the grouping fields and true is returned; false when
        /// the user cancels or checks none.
        /// </summary>
        public bool ConfigureGrouping()
        {
            Document document = _uiApp.ActiveUIDocument.Document;
            List<string> current = categoriesAndGroups.GetGroupingFieldsFieldNames().ToList();
            IEnumerable<string> parameterNames = categoriesAndGroups.CategoryIds
                .SelectMany(id => new FilteredElementCollector(document).OfCategoryId(id).WhereElementIsNotElementType())
                .SelectMany(element => element.Parameters.Cast<Parameter>())
                .Select(parameter => parameter.Definition.Name)
                .OrderBy(name => name);
            List<string> fields = current.Concat(ElementFields).Concat(parameterNames).Distinct().ToList();

            List<string> chosen = ShowCheckList(Ac.Mui.Localization.GetString("buttonConfigureGrouping", "Configure Grouping"), fields, current, true, null);
            if (chosen == null || chosen.Count == 0)
                return false;

            categoriesAndGroups.GroupingFields = chosen.Select(name => new zaltezaChoosedCategoryGroupingField { FieldName = name }).ToList();
            return true;
        }

        /// <summary>
        /// Asks for the categories to take: those of the model's elements when
        /// onlyCategoriesWithElements is set, else every category of the document, by name;
        /// checked at first are preselectedCategoryIds or, when null, the chosen categories so far.
        /// multiSelect allows more than one. On OK the checked categories become the chosen ones,
        /// are put into result under "Categories" and returned; null when the user cancels or
        /// checks none.
        /// </summary>
        public List<Category> ChooseCategory(List<ElementId> preselectedCategoryIds, ref Dictionary<string, object> result, bool multiSelect, bool onlyCategoriesWithElements, IWin32Window owner)
        {
            Document document = _uiApp.ActiveUIDocument.Document;
            IEnumerable<Category> offered = onlyCategoriesWithElements
                ? new FilteredElementCollector(document).WhereElementIsNotElementType().Select(element => element.Category).Where(category => category != null)
                : document.Settings.Categories.Cast<Category>();
            List<Category> categories = offered.GroupBy(category => category.Id).Select(group => group.First()).OrderBy(category => category.Name).ToList();
            List<ElementId> preselected = preselectedCategoryIds ?? categoriesAndGroups.CategoryIds;

            List<string> chosenNames = ShowCheckList(Ac.Mui.Localization.GetString("buttonSelectCategory", "Select Category"), categories.Select(category => category.Name).ToList(),
                categories.Where(category => preselected.Contains(category.Id)).Select(category => category.Name).ToList(), multiSelect, owner);
            if (chosenNames == null || chosenNames.Count == 0)
                return null;

            List<Category> chosen = categories.Where(category => chosenNames.Contains(category.Name)).ToList();
            categoriesAndGroups.CategoryIds = chosen.Select(category => category.Id).ToList();
            result = result ?? new Dictionary<string, object>();
            result["Categories"] = chosen;
            return chosen;
        }

        private static List<string> ShowCheckList(string caption, List<string> items, ICollection<string> checkedItems, bool multiSelect, IWin32Window owner)
        {
            using (var form = new Form { Text = caption ?? string.Empty, ShowIcon = false, StartPosition = FormStartPosition.CenterParent, Width = 300, Height = 400 })
            {
                var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (string item in items)
                    list.Items.Add(item, checkedItems.Contains(item));
                if (!multiSelect)
                {
                    list.ItemCheck += (sender, e) =>
                    {
                        if (e.NewValue == CheckState.Checked)
                        {
                            foreach (int index in list.CheckedIndices.Cast<int>().Where(index => index != e.Index).ToList())
                                list.SetItemChecked(index, false);
                        }
                    };
                }

                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return null;
                return list.CheckedItems.Cast<string>().ToList();
            }
        }
    }
}
