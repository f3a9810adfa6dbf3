/*
 * Checks that a framing configuration and an opening configuration report the member types that
 * the project's type cache lacks. The cache holds one wood type. Blocks built by Block name each
 * type by family and type name. Validation either finds the named type or swaps in a type of the
 * same family, while keeping the name it could not find. The framing configuration is judged
 * against the cache list for its MaterialClass, and the opening configuration against the material
 * passed to it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>The check of a configuration's member types against the types of the project.</summary>
    public class FramingConfigurationValidationTests
    {
        private readonly Document doc = new Document();

        /// <summary>
        /// Every type made here belongs to a family named "Timber", the same family name Block
        /// writes, so a missing type can fall back to a type of this family.
        /// </summary>
        private FamilySymbol Type(string name) => new FamilySymbol(doc) { Name = name, Family = new Family(doc) { Name = "Timber" } };

        /// <summary>
        /// Each name gives one member item whose TypeUID is built from the name, and the items keep
        /// the order in which the names are given.
        /// </summary>
        private static CustomConnectionBase Block(params string[] typeNames)
        {
            var block = new CustomConnectionBase();
            foreach (var typeName in typeNames)
                block.Definition.Items.Add(new CustomJoinItemWithType { TypeDefinition = new SerializedTypeByDepth { TypeFamilyName = "Timber", TypeName = typeName, TypeUID = "uid of " + typeName } });
            return block;
        }

        [Fact]
        public void A_configuration_naming_a_type_the_project_lacks_fails_and_keeps_what_was_missing_while_it_takes_a_type_of_the_family()
        {
            var stud = Type("45x145");
            var cache = new BeamTypesCahce(new List<MaterialClassAndTypes> { new MaterialClassAndTypes(StructuralMaterialType.Wood, new List<FamilySymbol> { stud }) });
            var framing = new FrameConfigurationInfo("Exterior");
            // The material class is stored as an int and picks which cache list the member types
            // are checked against; here that is the wood list, holding only 45x145.
            framing.DefaultCommonFramingSettings.MaterialClass = (int)StructuralMaterialType.Wood;
            framing.DefaultVerticalStudsInfo.Block = Block("45x170");
            var opening = new FrameInfoOpeningConfig { ConfigurationName = "Window" };
            opening.CustommHeaderType = Block("90x220");

            Assert.False(framing.IsAllTypesValid(doc, cache, null));
            Assert.False(framing.IsValid);
            // The block has one item, the 45x170 stud: its TypeUID now points at the substitute
            // stud, and the name it asked for survives in OriginallyNotFoundInProject.
            var missing = framing.DefaultVerticalStudsInfo.Block.Definition.Items[0].TypeDefinition;
            Assert.Equal("45x170", missing.OriginallyNotFoundInProject.TypeName);
            Assert.Equal(stud.UniqueId, missing.TypeUID);
            Assert.False(missing.FoundInCurrentProject);

            // The opening configuration reports its missing types through the out list; its header
            // block names 90x220, which the wood list lacks.
            Assert.False(opening.IsAllOpeningTypesValid(StructuralMaterialType.Wood, cache, out var missingInOpening));
            Assert.Equal("90x220", Assert.Single(missingInOpening).OriginallyNotFoundInProject.TypeName);

            // A new block naming the type the cache has turns the check true, and IsValid follows
            // the result of the latest check.
            framing.DefaultVerticalStudsInfo.Block = Block("45x145");
            Assert.True(framing.IsAllTypesValid(doc, cache, null));
            Assert.True(framing.IsValid);
        }

        [Fact]
        public void Every_member_of_a_block_whose_types_the_project_lacks_takes_a_type_of_the_family()
        {
            var stud = Type("45x145");
            var cache = new BeamTypesCahce(new List<MaterialClassAndTypes> { new MaterialClassAndTypes(StructuralMaterialType.Wood, new List<FamilySymbol> { stud }) });
            var framing = new FrameConfigurationInfo("Exterior");
            framing.DefaultCommonFramingSettings.MaterialClass = (int)StructuralMaterialType.Wood;
            // Both types are missing, and both fall back to 45x145 because it is the only wood
            // type, so several items can share one substitute.
            framing.DefaultVerticalStudsInfo.Block = Block("45x170", "45x195");

            Assert.False(framing.IsAllTypesValid(doc, cache, null));
            Assert.All(framing.DefaultVerticalStudsInfo.Block.Definition.Items, x => Assert.Equal(stud.UniqueId, x.TypeDefinition.TypeUID));
        }
    }
}
