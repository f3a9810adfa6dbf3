/*
 * A string value provider for a source that also carries a display Name and a Guid, which is used
 * to store and restore the selection.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public interface INameProvider<Source> : IValueProvider<Source, string>
    {
        string Name { get; set; }
        
        string Guid { get; set; }
    }
}
