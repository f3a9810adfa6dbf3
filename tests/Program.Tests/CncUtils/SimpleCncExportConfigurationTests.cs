/*
 * Tests that the CNC export configuration reads project name and number from the project
 * information parameters it is given, and gives empty text without a document.
 */
using Autodesk.Revit.DB;
using EltaTo.CncUtils.Model;
using EltaTo.Repository.Base;
using Xunit;

namespace Program.Tests.CncUtils
{
    public class SimpleCncExportConfigurationTests
    {
        [Fact]
        public void Project_values_come_from_the_chosen_project_information_parameters()
        {
            var doc = CncModel.NewDocument("Alpha", "P-7");
            // The parameters are picked by built-in id on the project information of the document.
            var configuration = new SimpleCncExportConfiguration
            {
                Doc = doc,
                ProjectNameParameter = new ParameterInfoBase { Name = "Project Name", BuiltInParameter = BuiltInParameter.PROJECT_NAME },
                ObjectNumberParameter = new ParameterInfoBase { Name = "Project Number", BuiltInParameter = BuiltInParameter.PROJECT_NUMBER },
            };

            Assert.Equal("Alpha", configuration.ProjectNameValue);
            Assert.Equal("P-7", configuration.ObjectNumberValue);
            // Both chosen parameters exist on the project information, so the check passes.
            Assert.True(configuration.CheckIfProjectInformationAvailableAndParametersAreSetAndExist());
        }

        [Fact]
        public void Project_values_are_empty_without_a_document()
        {
            var configuration = new SimpleCncExportConfiguration
            {
                ProjectNameParameter = new ParameterInfoBase { BuiltInParameter = BuiltInParameter.PROJECT_NAME },
            };

            // Without a document both values are "", even though ObjectNumberParameter was never
            // set.
            Assert.Equal("", configuration.ProjectNameValue);
            Assert.Equal("", configuration.ObjectNumberValue);
        }
    }
}
