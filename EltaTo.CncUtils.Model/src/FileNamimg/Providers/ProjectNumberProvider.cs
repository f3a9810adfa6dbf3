using EltaTo.BimCore.Services.Parameters.ParameterValues.String;
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class ProjectNumberProvider : NameByParameterValueProvider
    {
        /// <summary>
        /// Its Guid is the default prefix Guid of FileNaming.
        /// </summary>
        public ProjectNumberProvider()
        {
            Name = "Project Number";
            Guid = "9C63AB11-D62B-49EE-B29A-6C9E862A759B";
            ValueProvider = new StringByParamValueProvider(
                new BimCore.Services.Parameters.ParameterByBuiltInProvider(BuiltInParameter.PROJECT_NUMBER));
        }

        /// <summary>
        /// The value is read from the document's project information, like the project name.
        /// </summary>
        public override string Provide(Element item)
        {
            return ValueProvider.Provide(item?.Document?.ProjectInformation)?.ToString() ?? "";
        }
    }
}
