using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A parameter bound to categories of a document: its definition and the categories it is
    /// given to.
    /// </summary>
    public class SharedParameterInfo
    {
        public Definition ParameterDefinition { get; set; }

        public CategorySet Categories { get; set; }

        /// <summary>
        /// Every parameter bound in the document. A binding to no category is left out, or,
        /// with raiseErrorOnDontHaveCategory, stops the listing with an error.
        /// </summary>
        public static List<SharedParameterInfo> GetSharedParameterInfoDefinitions(Document doc, bool raiseErrorOnDontHaveCategory = true)
        {
            var result = new List<SharedParameterInfo>();
            var iterator = doc.ParameterBindings.ForwardIterator();
            iterator.Reset();
            while (iterator.MoveNext())
            {
                var categories = (iterator.Current as ElementBinding)?.Categories;
                if (categories == null || categories.IsEmpty)
                {
                    if (raiseErrorOnDontHaveCategory)
                    {
                        throw new InvalidOperationException("Parameter " + iterator.Key?.Name + " is bound to no category.");
                    }

                    continue;
                }

                result.Add(new SharedParameterInfo { ParameterDefinition = iterator.Key, Categories = categories });
            }

            return result;
        }
    }
}
