/*
 * Builds a template project in a separate document, saves it to the app data folder and selects it
 * in the template file configuration, then runs the template commands against the model. The
 * template and the model both hold a roof type named "Roof type", so the copy option decides what
 * happens on that name clash. Added snapshots the model's elements around a command run and lists
 * only the new ones by name.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using EltaTo.Revit.RoofPlus;
using EltaTo.Utilities.RevitVersionSpecific;
using Program.Tests.Utilities;
using Xunit;

namespace Program.Tests.RoofPlus
{
    /// <summary>
    /// The template project commands: the standards, roof types and annotation symbols of the configured template project
    /// brought into the model.
    /// </summary>
    [Collection(AppDomainSettingsCollection.Name)]
    public class TemplateProjectCommandsTests : RoofPlusCommands
    {
        /// <summary>
        /// A template project, saved and selected in the template file configuration with the copy option, holding a
        /// roof type the model holds too and a roof, timber, door tag and wall type the model lacks.
        /// </summary>
        private void TemplateProject(CopyElementsBetweenProjectOptions copyOption)
        {
            // A separate document on the same application, so its elements are not part of the
            // model.
            var template = new Document(Doc.Application);
            new RoofType(template) { Name = "Roof type" };
            new RoofType(template) { Name = "Steep roof" };
            new FamilySymbol(template) { Name = "45x145", Family = new Family(template) { Name = "Timber" } };
            // A family of the door tags category, which the annotation command takes and the other
            // commands leave.
            var tag = new Family(template) { Name = "Door tag", FamilyCategory = Category.GetCategory(template, BuiltInCategory.OST_DoorTags) };
            new FamilySymbol(template) { Name = "Mark", Family = tag };
            new WallType(template) { Name = "Wall type" };
            // The folder is created first so that the save has a place to write the file.
            Directory.CreateDirectory(AppData);
            template.SaveAs(Path.Combine(AppData, "Template.rvt"));
            // Core's static fields and directories are set from the model before the settings are
            // persisted.
            Core.SetStaticFieldsAndDirectories(Doc);
            var settings = new ConfigureRevitTemplateFilesConfig { CopyOption = copyOption };
            settings.Path1.IsSelected = true;
            // The path the template was just saved to.
            settings.Path1.FullPath = template.PathName;
            settings.Persist();
            // Made in the model after the template is saved: this is the name clash the copy
            // option is tested on.
            new RoofType(Doc) { Name = "Roof type" };
        }

        /// <summary>The names of the elements that the command, succeeding, adds to the model.</summary>
        private string[] Added(string action)
        {
            // Copied to a list, because AllElements grows as the command adds elements.
            var before = Doc.AllElements.ToList();
            Assert.Equal(Result.Succeeded, Run(action));
            // Except drops every element present before the run, leaving only those the command
            // added.
            return Doc.AllElements.Except(before).Select(e => e.Name).ToArray();
        }

        /// <summary>
        /// The family's document must be the model, so the template's own timber symbol does not
        /// count.
        /// </summary>
        private bool HasTimberType() => Doc.AllElements.OfType<FamilySymbol>().Any(s => s.FamilyName == "Timber" && s.Name == "45x145" && s.Family.Document == Doc);

        [Fact]
        public void Transferring_project_standards_copies_the_types_of_the_template_project_that_the_model_lacks()
        {
            TemplateProject(CopyElementsBetweenProjectOptions.UseDestinationTypes);

            Assert.Equal(Result.Succeeded, Run("cTransferProjectStandarts"));
            Assert.True(HasTimberType());
            // The command has closed its changes by the time it returns.
            Assert.False(Doc.IsModifiable);
            // The clashing roof type is kept once and is not copied in beside the model's.
            Assert.Single(Doc.AllElements.OfType<RoofType>(), t => t.Name == "Roof type");
        }

        [Fact]
        public void Transferring_project_standards_copies_nothing_where_the_copy_option_abandons_on_names_the_model_holds()
        {
            TemplateProject(CopyElementsBetweenProjectOptions.Abort);

            // The clash on "Roof type" abandons the whole copy, so even the timber type is left
            // behind.
            Assert.Equal(Result.Cancelled, Run("cTransferProjectStandarts"));
            Assert.False(HasTimberType());
        }

        [Fact]
        public void Transferring_roof_types_copies_only_the_roof_types_of_the_template_project_that_the_model_lacks()
        {
            TemplateProject(CopyElementsBetweenProjectOptions.UseDestinationTypes);

            // "Roof type" is already in the model, and the timber, tag and wall types are not roof
            // types.
            Assert.Equal(new[] { "Steep roof" }, Added("cTransferRoofTypes"));
        }

        [Fact]
        public void Loading_annotation_symbols_copies_only_the_tag_types_of_the_template_project_with_their_families()
        {
            TemplateProject(CopyElementsBetweenProjectOptions.UseDestinationTypes);

            // The tag type and its family come in, while the roof, wall and timber types do not.
            Assert.Equal(new[] { "Mark", "Door tag" }, Added("cLoadAnnotationSymbols"));
        }
    }
}
