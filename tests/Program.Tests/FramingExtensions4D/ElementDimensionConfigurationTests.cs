/*
 * Tests for the dimension rule dialog's view models. A stored rule's dimension type is matched to
 * the document's types by name. A rule without a type is invalid and cannot be confirmed, and
 * Cancel puts back the rule's earlier type. Rebar style flags act as one choice that RejectChanges
 * undoes, and the length converter's caption depends on the view type. The dialog tests build
 * through Dialog, which calls Load before returning, so every assertion reads the state after
 * loading.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Common.Model;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Text;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using Prism.Events;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class ElementDimensionConfigurationTests
    {
        /// <summary>
        /// Keeps each rule passed to Save, in order, so a test can check what OK stored without
        /// writing anywhere.
        /// </summary>
        private class SavedRules : ISaveRepository<ElementMeasureRule>
        {
            public readonly List<ElementMeasureRule> Saved = new List<ElementMeasureRule>();

            public void Save(ElementMeasureRule item) => Saved.Add(item);
        }

        /// <summary>
        /// The settings view model lists the types of the given document, and the main view model
        /// wraps the stored rule and records saves in the given repository. The type lookup and the
        /// validation are checked right after this returns, so they depend on Load having run here.
        /// </summary>
        private static DimensionConfigurationMainViewModel Dialog(Document doc, ElementMeasureRule stored, SavedRules saved)
        {
            var settings = new DimensionConfigurationViewModel(new EventAggregator(), new DimensionTypesRepository(new QuickProvider<Document>(doc)));
            var dialog = new DimensionConfigurationMainViewModel(settings, saved, new QuickProvider<ElementMeasureRule>(stored), new EventAggregator(), "rule");
            dialog.Load();
            return dialog;
        }

        [Fact]
        public void StoredDimensionTypeIsFoundByNameInTheDocumentAndSavedOnOk()
        {
            var doc = new Document();
            // "Arrow" is created first so the document has more than one type, and a lookup that
            // took the first type would fail.
            new DimensionType(doc) { Name = "Arrow" };
            var linear = new DimensionType(doc) { Name = "Linear" };
            var saved = new SavedRules();
            // Stored in another project: its id means nothing here, its name does.
            var dialog = Dialog(doc, new ElementMeasureRule { DimensionType = new DisplayModel("999", "Linear") }, saved);

            // The stored id "999" has been replaced by the id of the document's "Linear" type.
            Assert.Equal(linear.Id.ToString(), dialog.DimensionConfigurationViewModel.Rule.DimensionType.Id);
            Assert.True(dialog.OkCommand.CanExecute(null));

            dialog.OkCommand.Execute(null);
            // Assert.Single also proves OK saved exactly one rule.
            Assert.Equal(linear.Id.ToString(), Assert.Single(saved.Saved).DimensionType.Id);
        }

        [Fact]
        public void RuleWithoutDimensionTypeReportsItAndCannotBeConfirmed()
        {
            var dialog = Dialog(new Document(), new ElementMeasureRule(), new SavedRules());

            // A new ElementMeasureRule has no DimensionType, so the wrapper reports an error under
            // that property name, and OK is disabled while the rule is invalid.
            Assert.False(dialog.DimensionConfigurationViewModel.Rule.IsValid);
            Assert.NotEmpty(dialog.DimensionConfigurationViewModel.Rule.GetErrors(nameof(ElementMeasureRuleWrapper.DimensionType)));
            Assert.False(dialog.OkCommand.CanExecute(null));
        }

        [Fact]
        public void CancelTakesBackTheChosenDimensionType()
        {
            var doc = new Document();
            var linear = new DimensionType(doc) { Name = "Linear" };
            var rule = new ElementMeasureRule { DimensionType = new DisplayModel(linear.Id.ToString(), "Linear") };
            var dialog = Dialog(doc, rule, new SavedRules());

            // The change goes through the wrapper, but the check below reads the model rule passed
            // into the dialog, so Cancel must restore the model itself.
            dialog.DimensionConfigurationViewModel.Rule.DimensionType = new DisplayModel("1", "Other");
            dialog.CancelCommand.Execute(null);

            Assert.Equal(linear.Id.ToString(), rule.DimensionType.Id);
        }

        [Fact]
        public void RebarStylesAreChosenOneAtATimeAndCancelRestoresThem()
        {
            var filters = new RebarMeasureFilters { StyleStandard = true };
            var wrapper = new RebarMeasureFiltersWrapper(filters);

            // Setting one style clears the other, like a radio choice.
            wrapper.StyleStirrupTie = true;
            Assert.True(filters.StyleStirrupTie);
            Assert.False(filters.StyleStandard);

            // RejectChanges brings back both flags as they were when the wrapper was created.
            wrapper.RejectChanges();
            Assert.True(filters.StyleStandard);
            Assert.False(filters.StyleStirrupTie);
        }

        [Fact]
        public void ALengthPositionInThePointBasedPlainViewNamesItsSidesAsAHeight()
        {
            var converter = new EnumLengthMeasureConverter();
            var rule = new MeasureRuleWrapper(new MeasureRule { IsPointBased = true });

            // The converter reads its values by position: side, measurement type, view type, then
            // the rule wrapper.
            string Caption(ElementViewType view) => (string)converter.Convert(
                new object[] { MeasureSide.AllEdges, MeasurementType.LengthPosition, view, rule }, typeof(string), null, null);

            // In the point-based plain view all edges of a length position read as bottom and top,
            // and in the elevation view as left and right.
            Assert.Equal("Bottom and Top Edges.", Caption(ElementViewType.PointBasedPlain));
            Assert.Equal("Left and Right Edges.", Caption(ElementViewType.PointBasedElevation));
        }
    }
}
