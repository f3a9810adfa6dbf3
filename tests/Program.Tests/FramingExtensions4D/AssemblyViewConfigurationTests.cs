/*
 * Tests which workshop drawing configuration an assembly resolves to. A configuration saved as a
 * file is linked to an assembly through a persisted AssemblyInfo. An edited copy for that assembly
 * only replaces it after it is persisted as the instance configuration, not when it is kept as the
 * original. A second test checks that renaming a view the host refuses is reported as not done.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The workshop drawing configuration an assembly's views are made and updated with.
    /// </summary>
    public class AssemblyViewConfigurationTests
    {
        [Fact]
        public void AnAssemblyTakesTheSavedConfigurationItNamesUntilItKeepsAnEditedOneOfItsOwn()
        {
            var doc = new Document();
            var assembly = new AssemblyInstance(doc) { Name = "Wall W1" };
            // A GUID in the name keeps this test's file from colliding with any other saved
            // configuration; the finally block deletes that same file.
            var name = "Walls " + Guid.NewGuid().ToString("N");
            var saved = new DefaultWorkShopmanager { ConfigurationName = name };
            saved.Persist();
            try
            {
                // An assembly with no persisted AssemblyInfo has no configuration.
                Assert.Null(AssemblyInfo.GetAssemblyConfiguration(assembly));

                new AssemblyInfo(DateTime.Now, DateTime.Now, name, saved.GUID).Persist(assembly);
                // The configuration is resolved by the GUID stored in the AssemblyInfo, so it is
                // the saved one.
                Assert.Equal(saved.GUID, AssemblyInfo.GetAssemblyConfiguration(assembly).GUID);

                // Edited for this assembly alone, as its configuration window saves it.
                var own = new AssemblyViewInstanceConfig
                {
                    IsInstanceConfiguration = true, Element = assembly,
                    Configuration = new DefaultWorkShopmanager { ConfigurationName = "Wall W1 only" },
                };

                // Kept only as the original the assembly was made with, it is not chosen.
                AssemblyInfo.PersistAsOriginal(assembly, own);
                // Persisting as the original leaves the instance flag set and leaves the resolved
                // configuration as the saved one named by the AssemblyInfo.
                Assert.True(own.IsInstanceConfiguration);
                Assert.Equal(name, AssemblyInfo.GetAssemblyConfiguration(assembly).ConfigurationName);

                AssemblyInfo.PersistAsInstance(assembly, own);
                Assert.Equal("Wall W1 only", AssemblyInfo.GetAssemblyConfiguration(assembly).ConfigurationName);
                // After the instance copy is chosen, the AssemblyInfo itself still names the saved
                // configuration.
                Assert.Equal(name, AssemblyInfo.Get(assembly).ConfigurationName);
            }
            finally
            {
                // Persist writes the configuration as "<name>.xml" into the workshop drawing
                // configuration folder, so deleting that path removes what this test saved.
                File.Delete(Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), name + ".xml"));
            }
        }

        /// <summary>A view the host refuses to rename, as it refuses a name another view has.</summary>
        private class ViewOfAFixedName : View
        {
            public ViewOfAFixedName(Document doc) : base(doc) { }

            public override string Name
            {
                get => "Section 1";
                // Every rename throws the host's ArgumentException, as the host does for a name
                // that is already taken.
                set => throw new Autodesk.Revit.Exceptions.ArgumentException("The name is in use.");
            }
        }

        [Fact]
        public void AViewNameTheHostRefusesIsNotReportedAsSet()
        {
            // SetViewName reports false here instead of letting the exception escape.
            Assert.False(new ViewConfigItem().SetViewName(new ViewOfAFixedName(new Document()), "Front"));
        }
    }
}
