/*
 * Keeps a list of tag instances for a view as XML in one of the view's string parameters, named
 * AssemblyTags unless a caller passes another name. GetViewTags loads the list, Persist writes it
 * back and DeleteTags removes the listed tag elements from a document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class ViewTags
    {
        private List<ViewTagInstance> _tagInstances = new List<ViewTagInstance>();

        public List<ViewTagInstance> TagInstances
        {
            get => _tagInstances;
            set => _tagInstances = value;
        }

        public ViewTags()
        {
        }

        /// <summary>
        /// Returns an empty instance when the view is null, the parameter is blank or reading
        /// fails.
        /// </summary>
        public static ViewTags GetViewTags(View view, string parameterName = "AssemblyTags")
        {
            var vTags = new ViewTags();

            try
            {
                if (view != null)
                {
                    var tgs = view.GetParameterValueString(parameterName);
                    if (!string.IsNullOrWhiteSpace(tgs))
                    {
                        vTags = tgs.DeserializeXml(typeof(ViewTags), true) as ViewTags;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return vTags;
        }

        /// <summary>
        /// Returns what SetParameterValue reports, or false for a null view or an exception.
        /// </summary>
        public bool Persist(View viewSectionA, string parameterName = "AssemblyTags")
        {
            try
            {
                if (viewSectionA != null)
                {
                    return viewSectionA.SetParameterValue(parameterName, this.SerializeXml());
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// One try wraps the whole loop, so the first delete that throws stops the remaining
        /// deletes; null entries are skipped.
        /// </summary>
        public void DeleteTags(Document document)
        {
            try
            {
                foreach (var tagInstance in TagInstances)
                {
                    if (tagInstance != null)
                        document.DeleteElement(tagInstance.TagUID);
                }
            }
            catch
            {
                // Ignore as we will try anyway to delete tags
            }
        }
    }
}
