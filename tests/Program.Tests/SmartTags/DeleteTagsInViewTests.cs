/*
 * Checks DeleteTagsInView on a view holding two saved tag groups, Beams and Columns, each with one
 * element and one tag. With no selection, every group of the view is deleted together with its
 * tags. With the flag true and a tag selected, only that tag's group is deleted.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.Commands;
using Xunit;

namespace Program.Tests.SmartTags
{
    public class DeleteTagsInViewTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts from its own document,
        /// view and groups.
        /// </summary>
        private readonly Document _doc = new Document();
        private readonly View _view;
        private readonly IndependentTag _beamTag;
        private readonly IndependentTag _columnTag;
        private readonly UIApplication _uiApp;

        public DeleteTagsInViewTests()
        {
            _view = new View(_doc);
            _doc.ActiveView = _view;
            _beamTag = TagGroup("Beams");
            _columnTag = TagGroup("Columns");
            _uiApp = new UIApplication(_doc.Application) { ActiveUIDocument = new UIDocument(_doc) };
        }

        /// <summary>
        /// Saves a group under the named configuration, holding one new element and one new tag
        /// owned by the view. It returns the tag so that tests can check whether it was deleted.
        /// </summary>
        private IndependentTag TagGroup(string configurationName)
        {
            var element = new FamilyInstance(_doc);
            var tag = new IndependentTag(_doc) { OwnerViewId = _view.Id };
            new ViewTagGroupsPersister(_view).SaveTagInstancesGroup(
                new TaggingConfiguration { Name = configurationName },
                new List<ElementInDocument> { new ElementInDocument(element.Id.Value, _doc.PathName) },
                new List<ViewTagInstance> { new ViewTagInstance(tag) });
            return tag;
        }

        [Fact]
        public void All_tag_groups_of_the_view_are_deleted_with_their_tags()
        {
            Assert.Equal(Result.Succeeded, new DeleteTagsInView().Start(_uiApp));

            Assert.Null(_doc.GetElement(_beamTag.Id));
            Assert.Null(_doc.GetElement(_columnTag.Id));
            Assert.Empty(new ViewTagGroupsPersister(_view).Get());
        }

        [Fact]
        public void With_a_tag_selected_only_its_group_is_deleted()
        {
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { _columnTag.Id });

            Assert.Equal(Result.Succeeded, new DeleteTagsInView(true).Start(_uiApp));

            // The beam tag and its group survive.
            Assert.NotNull(_doc.GetElement(_beamTag.Id));
            Assert.Null(_doc.GetElement(_columnTag.Id));
            Assert.Equal("Beams", Assert.Single(new ViewTagGroupsPersister(_view).Get()).ConfigName);
        }
    }
}
