using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.Parameters;
using Xunit;
using static Program.Tests.BimCore.Model;

namespace Program.Tests.BimCore
{
    public class AlternativeParamInfoHelperTests
    {
        private readonly Document doc = new Document();

        /// <summary>
        /// Takes the first parameter of that name on the element, so it throws when the element
        /// lacks one; callers must name a parameter they added to that element.
        /// </summary>
        private ParamInfo ParamOn(Element e, string name, string uid) => ParamInfoOf(e.GetParameters(name)[0], uid);

        [Fact]
        public void AnAlternativeMadeOfTwoParametersReadsWhicheverTheElementCarriesAndMatchesBoth()
        {
            // Two elements stand for two families holding the value under different names, and
            // neither carries the other's name, so the alternative has to pick its member per
            // element.
            var oldFamily = ElementWith(doc, "Width", StorageType.Double, 1.5);
            var newFamily = ElementWith(doc, "Breite", StorageType.Double, 2.5);
            var width = ParamOn(oldFamily, "Width", "width");
            var breite = ParamOn(newFamily, "Breite", "breite");
            var height = ParamOn(ElementWith(doc, "Height", StorageType.Double, 3.0), "Height", "height");

            var alternative = AlternativeParamInfoHelper.Create(new List<IParamInfo> { width, breite });

            Assert.IsType<AlternativeParamInfo>(alternative);
            // Name and Uid come from the first entry in the list, not from the later ones.
            Assert.Equal("Width", alternative.Name);
            Assert.Equal("width", alternative.Uid);
            Assert.Equal(1.5, alternative[new TestBimElement(oldFamily)]);
            Assert.Equal(2.5, alternative[new TestBimElement(newFamily)]);
            // GetParameter hands back the very member info that matched the element, not a new
            // one.
            Assert.Same(breite, alternative.GetParameter(new TestBimElement(newFamily)));
            Assert.True(alternative.SameOrAlternativeUid(breite));
            // Height was never passed to Create, so its uid is neither the primary uid nor an
            // alternative one.
            Assert.False(alternative.SameOrAlternativeUid(height));
        }

        [Fact]
        public void NothingToMergeOrAFirstParameterWithoutHostParameterGivesNull()
        {
            Assert.Null(AlternativeParamInfoHelper.Create(new List<IParamInfo>()));
            // A ParamInfo built from only a uid and a name has no parameter behind it, and a first
            // entry like that yields null just as an empty list does.
            Assert.Null(AlternativeParamInfoHelper.Create(new List<IParamInfo> { new ParamInfo("uid", "Width") }));
        }

        [Fact]
        public void NestedAlternativesAreFlattenedAndAnyReadOnlyPartMakesTheResultReadOnly()
        {
            var a = ParamOn(ElementWith(doc, "A", StorageType.String, "a"), "A", "a");
            var b = ParamOn(ElementWith(doc, "B", StorageType.String, "b"), "B", "b");
            var c = ParamOn(ElementWith(doc, "C", StorageType.String, "c"), "C", "c");

            var ab = AlternativeParamInfoHelper.Create(new List<IParamInfo> { a, b });
            // The first entry is itself an alternative; the expectations below show its members
            // are spliced in order, giving a, b, c rather than a nested list.
            var abc = AlternativeParamInfoHelper.Create(new List<IParamInfo> { ab, c });

            Assert.Equal(new IParamInfo[] { a, b, c }, abc.AlternativeParams);
            Assert.Equal(new[] { "a", "b", "c" }, abc.AlternativeUids);
            Assert.False(abc.IsReadOnly);

            // The flag is set before the second Create call, so read-only status is taken from the
            // parts when the alternative is made; one read-only part is enough.
            c.IsReadOnly = true;
            Assert.True(AlternativeParamInfoHelper.Create(new List<IParamInfo> { a, c }).IsReadOnly);
        }

        [Fact]
        public void AnEnumFirstParameterGivesAnEnumAlternativeWithTheEnumMembers()
        {
            var e = new Element(doc);
            // Material type is stored as the integer 3, and the alternative below returns that raw
            // integer, not the enum member.
            var material = AddParameter(e, new InternalDefinition(BuiltInParameter.STRUCTURAL_MATERIAL_TYPE), StorageType.Integer, 3);
            // The generic ParamInfoOf fills a ParamInfoEnum so the first entry carries the enum
            // type, and that is what makes Create return the enum variant.
            var first = ParamInfoOf(new ParamInfoEnum(typeof(StructuralMaterialType)), material, "material");

            var alternative = AlternativeParamInfoHelper.Create(new List<IParamInfo> { first });

            var enumAlternative = Assert.IsType<AlternativeParamInfoEnum>(alternative);
            Assert.Equal(typeof(StructuralMaterialType), enumAlternative.EnumType);
            // Members pair each enum value with a description, for example Wood with "Wood".
            Assert.Contains(enumAlternative.Members, m => Equals(m.Value, StructuralMaterialType.Wood) && m.Description == "Wood");
            Assert.Equal(3, alternative[new TestBimElement(e)]);
        }

        [Fact]
        public void TheAlternativesOwnIndexerUsesTheFirstValidAlternativeAndIgnoresOtherElements()
        {
            var oldFamily = ElementWith(doc, "Width", StorageType.Double, 1.5);
            var unrelated = ElementWith(doc, "Height", StorageType.Double, 3.0);
            var alternative = (AlternativeParamInfo)AlternativeParamInfoHelper.Create(new List<IParamInfo> { ParamOn(oldFamily, "Width", "width") });

            alternative[new TestBimElement(oldFamily)] = 4.0;
            // The unrelated element has no Width, so this write is dropped: its Height stays 3.0,
            // the read gives null and the alternative reports itself invalid for it.
            alternative[new TestBimElement(unrelated)] = 5.0;

            Assert.Equal(4.0, alternative[new TestBimElement(oldFamily)]);
            Assert.Null(alternative[new TestBimElement(unrelated)]);
            Assert.Equal(3.0, unrelated.GetParameters("Height")[0].AsDouble());
            Assert.False(alternative.IsValidForElement(new TestBimElement(unrelated)));
            // A null element gives a null parameter instead of an exception.
            Assert.Null(alternative.GetParameter(null));
        }

        [Fact]
        public void SameButDifferentIdNeedsAnotherUidAndTheSameSourceUnlikeSameByNameAndValueType()
        {
            // These infos have no parameter attached; they differ only in uid and source, which is
            // all the checks below look at.
            var width = new ParamInfo("width", "Width", ParameterSource.Instance) { ParamStorageType = StorageType.Double, ValueType = ParameterValueType.Double };
            var typeWidth = new ParamInfo("typeWidth", "Width", ParameterSource.Type) { ParamStorageType = StorageType.Double, ValueType = ParameterValueType.Double };
            var sharedWidth = new ParamInfo("sharedWidth", "Width", ParameterSource.Instance) { ParamStorageType = StorageType.Double, ValueType = ParameterValueType.Double };

            // The same uid on both sides counts as the same id, so the answer is false.
            Assert.False(width.IsSameButDifferentBuiltInId(width));
            Assert.True(width.IsSameButDifferentBuiltInId(sharedWidth));
            // Different source makes the answer false even though name and value type match, which
            // IsSameByNameAndValueType alone accepts.
            Assert.False(width.IsSameButDifferentBuiltInId(typeWidth));
            Assert.True(width.IsSameByNameAndValueType(typeWidth));

            sharedWidth.IsReadOnly = true;
            // Once one side is read-only the two no longer count as the same parameter under
            // another id.
            Assert.False(width.IsSameButDifferentBuiltInId(sharedWidth));
        }
    }
}
