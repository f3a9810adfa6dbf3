/*
 * Fluent step for limiting by category; each method returns T, so calls can be chained.
 */
using Autodesk.Revit.DB;

namespace EltaTo.BimCore.Services.ElementProviders
{
    public interface ISetCategories<T>
    {
        T ForCategories(List<Category> categories);

        T ForCategories(List<BuiltInCategory> categories);

        T AddCategory(BuiltInCategory category);
    }
}
