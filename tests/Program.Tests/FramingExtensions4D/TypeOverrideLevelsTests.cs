/*
 * Checks that levels saved in a type-override level range are found again. PersistableElement
 * keeps a level's unique id and name through an XML round trip. LevelEvaluator.Provide and
 * FindAndUpdateType first look up the saved unique id in the target document. If that fails, they
 * match by name and rewrite the saved id to the level they found. The special open-ended levels,
 * such as LevelType.MostTop, count as found in any document.
 */
using EltaTo.Common.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The level ranges of a configuration's type overrides keep their levels by unique id and
    /// name, and find them again in the project they are applied in.
    /// </summary>
    public class TypeOverrideLevelsTests
    {
        /// <summary>
        /// Level.Create gives the level a generated name, so it is renamed here for the name
        /// lookups.
        /// </summary>
        private static Level Level(Document doc, string name, double elevation)
        {
            var level = Autodesk.Revit.DB.Level.Create(doc, elevation);
            level.Name = name;
            return level;
        }

        [Fact]
        public void ASavedLevelIsFoundByItsUniqueIdElseByNameInAnotherProject()
        {
            var doc = new Document();
            Level(doc, "Ground", 0);
            var first = Level(doc, "First", 10);
            // The XML round trip leaves only what PersistableElement serializes, as when a
            // configuration is reopened.
            var saved = (PersistableElement)Serializer.DeserializeXml(
                Serializer.SerializeXml(new PersistableElement(first)), typeof(PersistableElement), false);

            // In the same document the saved unique id matches the level itself.
            Assert.Same(first, new LevelEvaluator(doc).Provide(saved));

            var other = new Document();
            Level(other, "Ground", 0);
            var otherFirst = Level(other, "First", 12);
            // The other document has its own unique ids, so "First" is found by name, even though
            // its elevation is 12 rather than 10.
            Assert.Same(otherFirst, new LevelEvaluator(other).Provide(saved));
            // A name match also rewrites the saved Uid to the found level's unique id.
            Assert.True(saved.FindAndUpdateType(other));
            Assert.Equal(otherFirst.UniqueId, saved.Uid);

            // No level named "Roof" exists and the id matches nothing, so nothing is found.
            Assert.False(new PersistableElement { Name = "Roof", Uid = "none" }.FindAndUpdateType(other));
        }

        [Fact]
        public void TheOpenEndsOfALevelRangeAreKnownAfterTheyAreReadBack()
        {
            var top = (PersistableElement)Serializer.DeserializeXml(
                Serializer.SerializeXml(LevelType.MostTop.GetPersistableElementRepresentation()), typeof(PersistableElement), false);

            Assert.True(top.IsSpecialLevelType());
            // An open end belongs to no document, so it is found even in an empty one.
            Assert.True(top.FindAndUpdateType(new Document()));
            Assert.False(new PersistableElement(Level(new Document(), "First", 10)).IsSpecialLevelType());
        }
    }
}
