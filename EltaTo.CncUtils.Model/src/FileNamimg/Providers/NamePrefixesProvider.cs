/*
 * Supplies a new list of prefix choices on each call: EmptyNameProvider, ProjectNameProvider and
 * ProjectNumberProvider. EmptyNameProvider comes first, so it is the fallback when a stored prefix
 * Guid matches nothing.
 */
using System.Collections.Generic;
using EltaTo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class NamePrefixesProvider : IProvider<List<INameProvider<Element>>>
    {
        public List<INameProvider<Element>> Provide()
        {
            return new List<INameProvider<Element>>
            {
                new EmptyNameProvider(),
                new ProjectNameProvider(),
                new ProjectNumberProvider()
            };
        }
    }
}
