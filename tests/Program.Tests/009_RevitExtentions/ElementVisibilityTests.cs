using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.Utilities;
using Xunit;

namespace Program.Tests._009_RevitExtentions
{
    public class ElementVisibilityTests
    {
        [Fact]
        public void IsolatingHidesTheOtherElementsOfTheViewUntilTheyAreUnhidden()
        {
            var doc = new Document();
            var view = new View(doc);
            doc.ActiveView = view;
            var kept = new Element(doc);
            var others = new[] { new Element(doc), new Element(doc) };
            var control = new ElementVisibilityControler(new UIDocument(doc));

            control.IsolateElements(new[] { kept });

            Assert.Equal(2, control.HiddenElementCount);
            Assert.True(others.All(el => el.IsHidden(view)));
            Assert.False(kept.IsHidden(view));

            control.UnhideHiddenElements();

            Assert.Equal(0, control.HiddenElementCount);
            Assert.DoesNotContain(others, el => el.IsHidden(view));
        }
    }
}
