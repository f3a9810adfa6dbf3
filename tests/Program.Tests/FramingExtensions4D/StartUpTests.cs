/*
 * Checks what a framing command sets up when it starts, and how it binds shared parameters. The
 * first test opens a transaction group and a transaction through FramingStartupUtils. It checks
 * that the same failure-handling options are set on the transaction and in
 * GlobalTransaction.FailOpt. It then rolls everything back and feeds the failures preprocessor a
 * mix of errors and warnings. The second test builds a temporary folder of shared-parameter files
 * named after categories. It checks that only the file naming a real category gets bound, and that
 * the application's own shared-parameter file is restored afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.FramingExtensions4D.Classes.StartUp;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>What a framing command does when it starts: its transactions and the shared parameters.</summary>
    public class StartUpTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test works on a fresh document.
        /// </summary>
        private readonly Document doc = new Document();

        [Fact]
        public void A_command_starts_in_a_transaction_group_whose_failures_are_handled_without_asking()
        {
            TransactionGroup group = null;
            Transaction transaction = null;
            var options = FramingStartupUtils.InitAndStartTransaction(new UIDocument(doc) { Application = new UIApplication(null) }, ref group, ref transaction, "Frame walls", "Frame", "Framing");
            try
            {
                Assert.Equal("Framing", group.GetName());
                Assert.Equal(TransactionStatus.Started, group.GetStatus());
                Assert.Equal("Frame walls", transaction.GetName());
                Assert.Equal(TransactionStatus.Started, transaction.GetStatus());
                // The options object is expected to be one shared instance, kept both on the
                // transaction and in the static GlobalTransaction.FailOpt.
                Assert.Same(options, transaction.GetFailureHandlingOptions());
                Assert.Same(options, GlobalTransaction.FailOpt);
            }
            finally
            {
                // The transaction is rolled back before its group because it is still open inside
                // it. FailOpt is cleared so the static value does not carry over into later tests.
                transaction.RollBack();
                group.RollBack();
                GlobalTransaction.FailOpt = null;
            }

            // One warning plus one error, against a second set with only the warning, to show how
            // the preprocessor's answer depends on whether an error is present.
            var failures = new FailuresAccessor(doc, "Frame walls", new[]
            {
                new FailureMessageAccessor(FailureSeverity.Warning, "Elements overlap", null),
                new FailureMessageAccessor(FailureSeverity.Error, "Can't join", null)
            });
            var warnings = new FailuresAccessor(doc, "Frame walls", new[] { new FailureMessageAccessor(FailureSeverity.Warning, "Elements overlap", null) });

            // With an error present the result is ProceedWithCommit, and with warnings only it is
            // Continue. In both cases every message is removed, so no dialog is left to ask the
            // user.
            Assert.Equal(FailureProcessingResult.ProceedWithCommit, new FramingFailuresPreprocessor().PreprocessFailures(failures));
            Assert.Empty(failures.GetFailureMessages());
            Assert.Equal(FailureProcessingResult.Continue, new FramingFailuresPreprocessor().PreprocessFailures(warnings));
            Assert.Empty(warnings.GetFailureMessages());
        }

        [Fact]
        public void The_parameters_of_a_category_file_are_bound_to_that_category_and_other_files_are_left_out()
        {
            // A GUID in the folder name keeps parallel or repeated runs from sharing files.
            var library = Path.Combine(Path.GetTempPath(), "framing-parameters-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(library);
            try
            {
                // The file name is read as a category name: OST_StructuralFraming names a built-in
                // category and OST_NoSuchCategory names none.
                var framingFile = Path.Combine(library, "OST_StructuralFraming.txt");
                var otherFile = Path.Combine(library, "OST_NoSuchCategory.txt");
                File.WriteAllText(framingFile, string.Empty);
                File.WriteAllText(otherFile, string.Empty);
                var app = doc.Application;
                // Each file gets one group and one text definition by pointing the application at
                // it and opening it. The creator should find that definition again.
                app.SharedParametersFilename = framingFile;
                app.OpenSharedParameterFile().Groups.Create("Framing").Definitions.Create(new ExternalDefinitionCreationOptions("Framing Member", SpecTypeId.String.Text));
                app.SharedParametersFilename = otherFile;
                app.OpenSharedParameterFile().Groups.Create("Other").Definitions.Create(new ExternalDefinitionCreationOptions("Other Member", SpecTypeId.String.Text));
                // This stands for the user's own file, so the test can check it is the one set
                // again after the creator has switched files.
                app.SharedParametersFilename = "own.txt";

                FramingSharedParameterStartupCreator.CreateSharedParameters(doc, library);

                // Exactly one binding is expected: an instance binding of "Framing Member" to
                // structural framing alone. Nothing is bound from the other file.
                var bindings = doc.ParameterBindings.ForwardIterator();
                Assert.True(bindings.MoveNext());
                Assert.Equal("Framing Member", bindings.Key.Name);
                var binding = Assert.IsType<InstanceBinding>(bindings.Current);
                Assert.True(binding.Categories.Cast<Category>().Single().BuiltInCategory == BuiltInCategory.OST_StructuralFraming);
                Assert.False(bindings.MoveNext());
                Assert.Equal("own.txt", app.SharedParametersFilename);
            }
            finally
            {
                Directory.Delete(library, true);
            }
        }
    }
}
