/*
 * Tests how CNC file names are built from a prefix provider, a separator and the sort mark, what
 * the name providers return without data, and how the naming view model picks and stores its
 * prefix provider.
 */
using System.Linq;
using EltaTo.CncUtils.Model.FileNamimg;
using EltaTo.CncUtils.Model.FileNamimg.Providers;
using Xunit;

namespace Program.Tests.CncUtils
{
    public class FileNamingTests
    {
        [Fact]
        public void File_name_is_prefix_separator_and_sort_mark_with_project_number_and_underscore_by_default()
        {
            var doc = CncModel.NewDocument("Alpha", "P-7");
            var member = CncModel.NewMember(doc, "A12");
            var projectName = new FileNaming { NamePrefixProviderGuid = new ProjectNameProvider().Guid, Separator = "-" };

            // Default naming puts the project number and "_" before the sort mark, giving
            // "P-7_A12"; the project name provider with "-" gives "Alpha-A12".
            Assert.Equal("P-7_A12", new FileNameProvider(new FileNaming()).Provide(member));
            Assert.Equal("Alpha-A12", new FileNameProvider(projectName).Provide(member));
        }

        [Theory]
        [InlineData("991A5130-B7CD-4786-A564-9889F85808DD")]
        [InlineData("no such provider")]
        public void No_prefix_leaves_out_the_separator(string prefixGuid)
        {
            var doc = CncModel.NewDocument("Alpha", "P-7");
            var member = CncModel.NewMember(doc, "A12");
            var naming = new FileNaming { NamePrefixProviderGuid = prefixGuid };

            // Both a known GUID and an unknown string lead to no prefix, and then the separator is
            // left out too.
            Assert.Equal("A12", new FileNameProvider(naming).Provide(member));
        }

        [Fact]
        public void Name_providers_give_empty_text_for_no_element_or_a_missing_parameter()
        {
            var doc = CncModel.NewDocument("Alpha", "P-7");

            Assert.Equal("", new ProjectNameProvider().Provide(null));
            // A null element and an element without the sort-mark parameter both give "".
            Assert.Equal("", new FMSortMarkNameProvider().Provide(new Autodesk.Revit.DB.Element(doc)));
        }

        [Fact]
        public void View_model_falls_back_to_the_first_prefix_and_writes_choices_back()
        {
            var naming = new FileNaming { NamePrefixProviderGuid = "no such provider" };
            // An unknown GUID falls back to the first provider, EmptyNameProvider, and its GUID is
            // written back into naming at once.
            var viewModel = new FileNamingViewModel(naming, new NamePrefixesProvider());

            Assert.IsType<EmptyNameProvider>(viewModel.NamePrefixProvider);
            Assert.Equal(new EmptyNameProvider().Guid, naming.NamePrefixProviderGuid);

            viewModel.NamePrefixProvider = viewModel.NamePrefixProviders.OfType<ProjectNameProvider>().Single();
            // Choices made on the view model are written straight into naming.
            viewModel.Separator = ".";

            Assert.Equal(new ProjectNameProvider().Guid, naming.NamePrefixProviderGuid);
            Assert.Equal(".", naming.Separator);
        }
    }
}
