/*
 * Tests a selection filter for details to insert, round trips between a category's caption,
 * built-in category and folder name, and a converter from a host category to the categories it
 * allows. It also tests snapping of layout distances and reading back the details recorded on a
 * host. Each test builds its objects in a new Document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>What smart details configurations accept: details, host categories, layout steps.</summary>
    public class SmartDetailsConfigurationsTests
    {
        private readonly Document doc = new Document();

        /// <summary>
        /// The filter is expected to decide by this category, which carries the built-in category,
        /// its enum name and the model category type.
        /// </summary>
        private FamilySymbol Symbol(BuiltInCategory category) =>
            new FamilySymbol(doc) { Category = new Category(category, category.ToString(), CategoryType.Model) };

        [Fact]
        public void Only_types_of_detail_categories_are_picked_as_details_to_insert()
        {
            var filter = new SmartInsertionDetailsSelectionFilter();

            Assert.True(filter.AllowElement(Symbol(BuiltInCategory.OST_StructConnections)));
            Assert.True(filter.AllowElement(Symbol(BuiltInCategory.OST_GenericModel)));
            Assert.False(filter.AllowElement(Symbol(BuiltInCategory.OST_Walls)));
            // A null element is rejected rather than throwing.
            Assert.False(filter.AllowElement(null));
        }

        [Fact]
        public void Configuration_categories_are_known_by_caption_folder_and_name_and_fittings_of_runs_close_their_splits()
        {
            // Caption is the localized name of structural framing; it must map back to the same
            // built-in category and to and from the folder name "StructuralFraming".
            var caption = SmartDetailSupportedCategories.GetCategoryLocalizedNameFromBuiltInCategory(BuiltInCategory.OST_StructuralFraming);
            Assert.Equal(BuiltInCategory.OST_StructuralFraming, SmartDetailSupportedCategories.GetBuiltInCategoryFromName(caption));
            Assert.Equal("StructuralFraming", SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(caption));
            Assert.Equal(caption, SmartDetailsGlobalSettings.ConvertFromRepositoryFolderNameToCategoryDisplayName("StructuralFraming"));
            // The enum's own name also resolves, and null gives INVALID.
            Assert.Equal(BuiltInCategory.OST_Walls, SmartDetailSupportedCategories.GetBuiltInCategoryFromName("OST_Walls"));
            Assert.Equal(BuiltInCategory.INVALID, SmartDetailSupportedCategories.GetBuiltInCategoryFromName(null));

            var pipes = SmartDetailSupportedCategories.GetCategoryLocalizedNameFromBuiltInCategory(BuiltInCategory.OST_PipeCurves);
            // For pipes, passing true yields only PipeFittings and false yields none. Fabrication
            // ductwork yields itself when false is passed.
            Assert.Equal(new List<SelectCategory> { SelectCategory.PipeFittings }, DetailCategoriesConverter.AllowCategory(pipes, true));
            Assert.Empty(DetailCategoriesConverter.AllowCategory(pipes, false));
            var ductwork = SmartDetailSupportedCategories.GetCategoryLocalizedNameFromBuiltInCategory(BuiltInCategory.OST_FabricationDuctwork);
            Assert.Equal(new List<SelectCategory> { SelectCategory.FabricationDuctwork }, DetailCategoriesConverter.AllowCategory(ductwork, false));
        }

        [Fact]
        public void Layout_distances_snap_to_the_nearer_step_of_the_precision()
        {
            // Worked: with a step of 0.5, 1.3 is 0.2 from 1.5 and 0.3 from 1.0, so it snaps to
            // 1.5; 1.2 is 0.2 from 1.0, so it snaps to 1.0. A step of 0 leaves the value as it is.
            // The last argument is the number of decimal places compared.
            Assert.Equal(1.5, new DetailsLayoutPrecisionManager(0.5).Apply(1.3), 9);
            Assert.Equal(1.0, new DetailsLayoutPrecisionManager(0.5).Apply(1.2), 9);
            Assert.Equal(1.3, new DetailsLayoutPrecisionManager(0).Apply(1.3), 9);
        }

        [Fact]
        public void Each_detail_inserted_on_a_host_is_listed_once()
        {
            var host = new FamilyInstance(doc);
            var first = new FamilyInstance(doc);
            var second = new FamilyInstance(doc);
            var info = new IHInfo { SmartDetailsConfiguration = new SmartDetailsConfiguration() };
            // Two rule lists each record one inserted element by UniqueId. PersistOn stores the
            // info on the host, and GetInsertedElements must resolve the ids back to elements in
            // the order they were added.
            info.InsertedElementsToHost.Add(new InsertedRulesList { InsertedElementGUIDS = new List<string> { first.UniqueId } });
            info.InsertedElementsToHost.Add(new InsertedRulesList { InsertedElementGUIDS = new List<string> { second.UniqueId } });
            info.PersistOn(host);

            Assert.Equal(new Element[] { first, second }, InsertedDetailsUtils.GetInsertedElements(host));
        }
    }
}
