using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace EltaTo.ElementExtentions
{
    public static class InstaceTextParametersGetter
    {
        /// <summary>
        /// Asks the user for the name of a new shared parameter, adds its definition to the given
        /// group of the shared parameter file and binds it to the instances of the categories. The
        /// name; null when the user cancels, gives no name or no shared parameter file is set.
        /// </summary>
        public static string CreateSharedParameterUi(Document doc, List<Category> categories, ForgeTypeId parameterType, string groupName)
        {
            var file = doc.Application.OpenSharedParameterFile();
            if (file == null)
                return null;

            var name = AskName();
            if (string.IsNullOrWhiteSpace(name))
                return null;

            var group = file.Groups.get_Item(groupName) ?? file.Groups.Create(groupName);
            var definition = group.Definitions.get_Item(name)
                ?? group.Definitions.Create(new ExternalDefinitionCreationOptions(name, parameterType));

            var categorySet = doc.Application.Create.NewCategorySet();
            foreach (var category in categories ?? new List<Category>())
                categorySet.Insert(category);

            using (var transaction = new Transaction(doc, "Create shared parameter"))
            {
                transaction.Start();
                doc.ParameterBindings.Insert(definition, doc.Application.Create.NewInstanceBinding(categorySet), GroupTypeId.Data);
                transaction.Commit();
            }

            return name;
        }

        /// <summary>
        /// The parameters of the element's type that the given group shows; none for an element
        /// without a type.
        /// </summary>
        public static List<TypeParameterInfo> GetAllTypeParameters(Document doc, Element element, ForgeTypeId groupTypeId)
        {
            var result = new List<TypeParameterInfo>();
            if (doc?.GetElement(element?.GetTypeId()) is not Element type)
                return result;

            foreach (Parameter parameter in type.Parameters)
            {
                if (parameter?.Definition != null && parameter.Definition.GetGroupTypeId() == groupTypeId)
                    result.Add(new TypeParameterInfo(parameter));
            }

            return result;
        }

        private static string AskName()
        {
            using (var form = new Form())
            using (var textBox = new TextBox { Dock = DockStyle.Top })
            using (var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom })
            {
                form.Text = "Create New Shared Parameter";
                form.ClientSize = new System.Drawing.Size(320, 60);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Controls.Add(textBox);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                return form.ShowDialog() == DialogResult.OK ? textBox.Text.Trim() : null;
            }
        }
    }
}
