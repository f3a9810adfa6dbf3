using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.ExtensionMethods
{
    /// <summary>
    /// The kind of a category: model elements, annotations or the analytical model.
    /// </summary>
    public static class CategoryExtensions
    {
        public static bool IsModelElementCategory(this Category category)
        {
            return category?.CategoryType == CategoryType.Model;
        }

        public static bool IsAnnotationCategory(this Category category)
        {
            return category?.CategoryType == CategoryType.Annotation;
        }

        public static bool IsAnalyticalCategory(this Category category)
        {
            return category?.CategoryType == CategoryType.AnalyticalModel;
        }
    }
}
