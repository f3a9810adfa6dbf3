/*
 * Supplies a new list on each call containing a single postfix choice, FMSortMarkNameProvider,
 * which is therefore also the fallback when a stored postfix Guid matches nothing.
 */
using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class NamePostfixesProvider : IProvider<List<INameProvider<Element>>>
    {
        public List<INameProvider<Element>> Provide()
        {
            return new List<INameProvider<Element>>
            {
                new FMSortMarkNameProvider()
            };
        }
    }
}
