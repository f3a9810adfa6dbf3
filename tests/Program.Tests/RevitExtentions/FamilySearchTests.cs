/*
 * Tests check the family search. MSearchManager takes a set of family ids and a request with a
 * field, a rule and a text, and the helper maps the found ids to names sorted alphabetically. A
 * type-name search returns type ids even though only family ids go in. MElementTypeSearchManager
 * searches type ids by the name of their family. An empty result or an unknown field gives null,
 * not an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Forms;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class FamilySearchTests
    {
        // Without translated texts the search fields and rules are known by their keys.
        private const string ByFamilyName = "comboBoxItemSearchControlSearchFamilyName";
        private const string ByTypeName = "comboBoxItemSearchControlSearchFamilyTypeName";

        private readonly Document _doc = new Document();
        /// <summary>
        /// Only family ids are collected here, never type ids.
        /// </summary>
        private readonly HashSet<ElementId> _families = new HashSet<ElementId>();

        public FamilySearchTests()
        {
            AddFamily("Door Single", "915 x 2134", "813 x 2134");
            AddFamily("Door Double", "1830 x 2134");
            AddFamily("Window Fixed", "0915 x 1220");
        }

        private void AddFamily(string name, params string[] types)
        {
            var family = new Family(_doc) { Name = name };
            foreach (var type in types)
                new FamilySymbol(_doc) { Name = type, Family = family };
            _families.Add(family.Id);
        }

        private List<string> Search(string field, string rule, string text)
        {
            var request = new MSearchRequestManager { SearchType = field, SearchCondition = rule, SearchText = text };
            var found = new MSearchManager(_families, request, null, _doc).Search();
            // The null-conditional keeps a null result as null so tests can tell it apart from an
            // empty list.
            return found?.Select(id => _doc.GetElement(id).Name).OrderBy(n => n).ToList();
        }

        [Fact]
        public void FamiliesAreFoundByNameAndTypesByTypeName()
        {
            // "DOOR" matches both door families, so Contains ignores case, while Equals with "door
            // single" finds nothing and so is case-sensitive.
            Assert.Equal(new[] { "Door Double", "Door Single" }, Search(ByFamilyName, "comboBoxItemSearchContains", "DOOR"));
            // EndsWith "2134" matches the three door types but not the window's "0915 x 1220".
            Assert.Equal(new[] { "1830 x 2134", "813 x 2134", "915 x 2134" }, Search(ByTypeName, "comboBoxItemSearchEndsWith", "2134"));
        }

        [Theory]
        [InlineData("comboBoxItemSearchEquals", "Door Single", "Door Single")]
        [InlineData("comboBoxItemSearchEquals", "door single", null)]
        [InlineData("comboBoxItemSearchDoesNotContain", "door", "Window Fixed")]
        [InlineData("comboBoxItemSearchBeginsWith", "win", "Window Fixed")]
        [InlineData("comboBoxItemSearchDoesNotBeginWith", "Door", "Window Fixed")]
        [InlineData("comboBoxItemSearchDoesNotEqual", "Door Single", "Door Double,Window Fixed")]
        public void EachRuleSelectsItsFamiliesAndEqualityIsExact(string rule, string text, string expected)
        {
            var found = Search(ByFamilyName, rule, text);

            // Found names are joined with commas so several results compare as one string, and
            // null stays null.
            Assert.Equal(expected, found == null ? null : string.Join(",", found));
        }

        [Fact]
        public void TypesAreFoundByTheNameOfTheirFamily()
        {
            // The id set here holds every type in the document, whatever its family.
            var types = new HashSet<ElementId>(_doc.AllElements.OfType<FamilySymbol>().Select(s => s.Id));
            // "door s" matches the start of "Door Single" but not "Door Double", so only the
            // single door's two types are found.
            var request = new MSearchRequestManager { SearchType = ByFamilyName, SearchCondition = "comboBoxItemSearchBeginsWith", SearchText = "door s" };
            var found = new MElementTypeSearchManager(types, request, null, _doc).Search();

            Assert.Equal(new[] { "813 x 2134", "915 x 2134" }, found.Select(id => _doc.GetElement(id).Name).OrderBy(n => n));
        }

        [Fact]
        public void NothingFoundOrAnUnknownFieldGivesNull()
        {
            // No type name begins with "2", so the result is null.
            Assert.Null(Search(ByTypeName, "comboBoxItemSearchBeginsWith", "2"));
            // A field name that is not known gives null rather than throwing.
            Assert.Null(Search("another field", "comboBoxItemSearchContains", "Door"));
        }
    }
}
