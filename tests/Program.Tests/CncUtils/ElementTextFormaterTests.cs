/*
 * Tests that the identifying text of a CNC member is its sort mark, and that no member gives empty
 * text.
 */
using EltaTo.CncUtils.Model;
using EltaTo.ElementExtentions.StorageClasses.CNC;
using Xunit;

namespace Program.Tests.CncUtils
{
    public class ElementTextFormaterTests
    {
        [Fact]
        public void Identifying_text_of_a_member_is_its_sort_mark()
        {
            var doc = CncModel.NewDocument("Alpha", "P-7");
            var member = new CNCElement(CncModel.NewMember(doc, "B7"));

            var text = new ElementTextFormater(new SimpleCncExportConfiguration()).GetIdenifyingText(member, null);

            Assert.Equal("B7", text);
        }

        [Fact]
        public void Identifying_text_of_no_member_is_empty()
        {
            // A null configuration and a null member give "", whatever the second argument is.
            Assert.Equal("", new ElementTextFormater(null).GetIdenifyingText(null, "any"));
        }
    }
}
