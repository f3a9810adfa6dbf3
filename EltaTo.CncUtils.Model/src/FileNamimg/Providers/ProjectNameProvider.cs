/*
 * A prefix choice that reads the built-in PROJECT_NAME parameter as a string from the document's
 * project information rather than from the element passed in.
 */
using EltaTo.BimCore.Services.Parameters.ParameterValues.String;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class ProjectNameProvider : NameByParameterValueProvider
    {
        public ProjectNameProvider()
        {
            Name = "Project Name";
            Guid = "F0A67A8C-CB89-420C-8D00-1BA3316BF29A";
            ValueProvider = new StringByParamValueProvider(
                new BimCore.Services.Parameters.ParameterByBuiltInProvider(BuiltInParameter.PROJECT_NAME));
        }

        /// <summary>
        /// Any element from the document gives the same result; a null element or document passes
        /// null on to the value provider.
        /// </summary>
        public override string Provide(Element item)
        {
            return ValueProvider.Provide(item?.Document?.ProjectInformation)?.ToString() ?? "";
        }
    }
}
