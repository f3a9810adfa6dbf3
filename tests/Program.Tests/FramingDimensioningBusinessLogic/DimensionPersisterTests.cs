/*
 * Exercises how groups of dimensions, text notes and tags are written, read back, deleted and
 * rebuilt. Each persister records element ids and the measured elements in a DimensionGroup saved
 * to a repository. It also stamps the group id onto each element through extensible storage, using
 * a separate schema per kind, so dimension stamps stay apart from note stamps. DimensionManager
 * reads the stored group ids, deletes those groups from every repository, and Update rebuilds them
 * under new ids. xUnit makes a new class instance per test, so the shared document and
 * configuration start fresh each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.CollectionExtensions;
using EltaTo.Common.ValueProviders.Implementations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Filters;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class DimensionPersisterTests
    {
        /// <summary>
        /// Dimension groups kept in memory by their ID.
        /// </summary>
        private class GroupRepository : IRepository<DimensionGroup>
        {
            /// <summary>
            /// Groups keyed by ID. Save replaces any group with the same ID, so saving the same
            /// group twice never makes a duplicate.
            /// </summary>
            public readonly Dictionary<Guid, DimensionGroup> Groups = new Dictionary<Guid, DimensionGroup>();
            /// <summary>
            /// Every id passed to Delete is logged here in call order, even one with no stored
            /// group, so tests can check which deletions were attempted.
            /// </summary>
            public readonly List<Guid> Deleted = new List<Guid>();

            public List<DimensionGroup> Get() => Groups.Values.ToList();

            /// <summary>
            /// Looks a group up by the string form of its Guid, since the repository interface
            /// takes ids as strings.
            /// </summary>
            public Maybe<DimensionGroup> Get(string id) => Maybe<DimensionGroup>.Some(Groups.Values.FirstOrDefault(g => g.ID.ToString() == id));

            public void Save(DimensionGroup item) => Groups[item.ID] = item;

            public void Delete(Guid id)
            {
                Deleted.Add(id);
                Groups.Remove(id);
            }
        }

        private readonly Document _doc = new Document();
        private readonly MeasureConfiguration _config = new MeasureConfiguration { Name = "Walls" };

        /// <summary>
        /// Reads the group id stamped on an element under the dimension schema, giving null when
        /// the element carries none.
        /// </summary>
        private static string StoredGroupId(Element element) =>
            new EntityRepository<string>(new ElementProvider<Element>(element), Guid.Parse).Get().SingleOrDefault();

        [Fact]
        public void DimensionsAreSavedToAGroupAndReadBack()
        {
            var repository = new GroupRepository();
            var dimensions = new[] { new Dimension(_doc), new Dimension(_doc) };
            var measured = new[] { new ElementInDocument(42, null) };

            var id = new DimensionPersister(_config, repository).SaveDimensions(dimensions, measured);

            var group = repository.Get(id.ToString()).Value;
            Assert.Equal(_config.ID, group.ConfigID);
            Assert.Equal("Walls", group.ConfigName);
            // The group keeps the dimensions' element id values in the order they were passed.
            Assert.Equal(dimensions.Select(d => d.Id.Value), group.Dimensions);
            Assert.Equal(42, group.ElementsInDocument.Single().ElementId);
            Assert.All(dimensions, d => Assert.Equal(id.ToString(), StoredGroupId(d)));
            // A DimensionFilter on the "DimensionRepository" schema admits a dimension carrying a
            // group stamp and refuses a fresh one.
            var filter = new DimensionFilter(new QuickProvider<Autodesk.Revit.DB.ExtensibleStorage.Schema>(new SchemaFactory("DimensionRepository").Create()));
            Assert.True(filter.AllowElement(dimensions[0]));
            Assert.False(filter.AllowElement(new Dimension(_doc)));
        }

        [Fact]
        public void EachSaveMakesANewGroupAndAnEmptyOneIsStillSaved()
        {
            var repository = new GroupRepository();
            var persister = new DimensionPersister(_config, repository);

            var first = persister.SaveDimensions(Enumerable.Empty<Dimension>());
            // The first call shows that the measured elements can be left out. The second passes
            // one measured element with the flag false, and the saved group keeps no elements.
            var second = persister.SaveDimensions(Enumerable.Empty<Dimension>(), new[] { new ElementInDocument(1, null) }, false);

            Assert.NotEqual(first, second);
            Assert.Equal(2, repository.Groups.Count);
            Assert.Empty(repository.Groups[second].ElementsInDocument);
        }

        [Fact]
        public void TextNotesAndTagsJoinTheDimensionGroupUnderItsId()
        {
            var notes = new GroupRepository();
            var tags = new GroupRepository();
            var groupId = Guid.NewGuid();
            var note = new TextNote(_doc);
            var tag = new IndependentTag(_doc);

            // Notes and tags are saved under a group id chosen by the caller rather than a new
            // one, which is how they join an existing dimension group.
            new TextNotesPersister(_config, notes).Save(new[] { note }, groupId);
            new TagsPersister(_config, tags).Save(new[] { new DimensionAndTag(null, tag) }, groupId);

            Assert.Equal(new[] { note.Id.Value }, notes.Groups[groupId].Dimensions);
            Assert.Equal(new[] { tag.Id.Value }, tags.Groups[groupId].Dimensions);
            // Note stamps live under the "TextNoteRepository" schema and are read through their
            // own schema provider.
            var noteStorage = new EntityRepository<string>(new ElementProvider<Element>(note), new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository")), Guid.Parse);
            Assert.Equal(groupId.ToString(), noteStorage.Get().Single());
            // The dimension schema is another one, so the note is no dimension of the group.
            Assert.Null(StoredGroupId(note));
        }

        /// <summary>
        /// Serves a fixed list of stored group id strings, in the order given.
        /// </summary>
        private class StoredIds : EltaTo.Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<string>
        {
            private readonly List<string> _ids;
            public StoredIds(params string[] ids) => _ids = ids.ToList();
            public List<string> Get() => _ids;
            public Maybe<string> Get(string id) => Maybe<string>.Some(_ids.FirstOrDefault(x => x == id));
        }

        [Fact]
        public void DeleteRemovesEveryStoredGroupFromAllRepositoriesUntilAnIdIsNoGuid()
        {
            var dimensions = new GroupRepository();
            var notes = new GroupRepository();
            var first = Guid.NewGuid();
            // The middle id "broken" is not a Guid. Delete works through the ids in order: the
            // first group goes from both repositories, parsing "broken" throws FormatException,
            // and the third id is never reached.
            var manager = new DimensionManager(new StoredIds(first.ToString(), "broken", Guid.NewGuid().ToString()), dimensions, notes, null, null);

            Assert.Throws<FormatException>(() => manager.Delete());

            Assert.Equal(new[] { first }, dimensions.Deleted);
            Assert.Equal(new[] { first }, notes.Deleted);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UpdateRebuildsAGroupUnderANewIdFromItsElementsOrTheView(bool savedWithElements)
        {
            _doc.ActiveView = new View(_doc);
            // A beam four units long, in the category the rule measures, sitting in the active
            // view.
            var beam = new FamilyInstance(_doc)
            {
                Category = _doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming),
                Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 0, 0))),
            };
            var rule = new MeasureRule(new[] { EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations.ElementViewType.Horizontal }) { Category = (long)BuiltInCategory.OST_StructuralFraming };
            rule.MeasureDetails[0].HorizontalDetails.Measure = true;
            _config.Rules.Add(rule);
            var dimensions = new GroupRepository();
            var notes = new GroupRepository();
            var tags = new GroupRepository();
            // Only in the first case does the old group list the beam. In the second, Update must
            // find the beam through the active view, and the rebuilt group then records no
            // elements.
            var old = new DimensionGroup();
            if (savedWithElements)
                old.ElementsInDocument.Add(new ElementInDocument(beam.Id.Value, null));
            dimensions.Save(old);
            var manager = new DimensionManager(new StoredIds(old.ID.ToString()), dimensions, notes, tags, null);

            manager.Update(_config, new ElementMeasurerGeneric(new Autodesk.Revit.UI.UIDocument(_doc)),
                new ElementMeasureBuilderByConfigurationFactory(), null);

            var rebuilt = dimensions.Groups.Values.Single();
            // Update saves the rebuilt group under a new id and deletes the old id from the tag
            // repository as well.
            Assert.NotEqual(old.ID, rebuilt.ID);
            Assert.Equal(new[] { old.ID }, tags.Deleted);
            Assert.Equal(savedWithElements ? new[] { beam.Id.Value } : new long[0], rebuilt.ElementsInDocument.Select(e => e.ElementId));
            // The single new dimension is fetched from the document and must carry the new group
            // id.
            var dimension = (Dimension)_doc.GetElement(new ElementId(rebuilt.Dimensions.Single()));
            Assert.Equal(rebuilt.ID.ToString(), StoredGroupId(dimension));
            // The note group is written even without notes; the tag group only with tags.
            Assert.Empty(notes.Groups[rebuilt.ID].Dimensions);
            Assert.Empty(tags.Groups);
        }

        [Fact]
        public void DimensionSettingsAreKeptOnTheDimension()
        {
            var dimension = new Dimension(_doc);
            // After the round trip, only the horizontal direction, the total-dimension flag and
            // the tag string are checked.
            var settings = new MeasurementSettingsFromDimensionConfig(VerticalDirection.Top, HorizontalDirection.ByElement,
                new EltaTo.WorkshopDrawings.TextNote.TextNoteText(), new MainTextNoteSettings(), true, false, false, null, "DiagonalTotalInTab");
            var persister = new DimensionSettingsPersister();

            // SetValue reports true once the settings are written. Provide reads them back, and
            // gives null for a dimension that was never written.
            Assert.True(persister.SetValue(dimension, settings));

            var read = persister.Provide(dimension);
            Assert.Equal(HorizontalDirection.ByElement, read.HorizontalDirection);
            Assert.True(read.IsTotalDimension);
            Assert.Equal("DiagonalTotalInTab", read.Tag);
            Assert.Null(persister.Provide(new Dimension(_doc)));
        }
    }
}
