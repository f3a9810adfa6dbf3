using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    /// <summary>
    /// The frame settings of an opening (header, sill, trimmers, kings, cripples) that an opening
    /// or joined opening configuration saves, with the check of their family types.
    /// </summary>
    public class DefaultOpeningFrameInfo : DefaultOpeningFrameInfoBase
    {
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache,
            out List<SerializedTypeByDepth> missingTypes)
        {
            return IsAllOpeningTypesValid(materialType, beamCache, DefaultFrameInfoWPF.GetEmptyTypesFilter(), out missingTypes);
        }

        /// <summary>
        /// Finds the type of every member of the opening's blocks in the project; a type that is
        /// not found exactly is set to one of its family when there is one, and listed as missing.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache, TypesFilter typesFilter,
            out List<SerializedTypeByDepth> missingTypes)
        {
            missingTypes = new List<SerializedTypeByDepth>();
            var checker = new TypesChecker(typesFilter);
            foreach (var block in this.GetAllBlocks())
            {
                foreach (var item in block.Definition.Items)
                {
                    if (item?.TypeDefinition != null && !checker.FindAndUpdateType(item.TypeDefinition, beamCache, materialType))
                    {
                        missingTypes.Add(item.TypeDefinition);
                    }
                }
            }

            return missingTypes.Count == 0;
        }
    }
}
