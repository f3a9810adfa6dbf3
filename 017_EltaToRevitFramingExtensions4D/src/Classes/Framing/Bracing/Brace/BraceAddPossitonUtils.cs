using System;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// The sides of the layer a brace or an additional member can be laid on, as the settings
    /// windows offer them.
    /// </summary>
    public static class BraceAddPossitonUtils
    {
        /// <summary>
        /// Unknown is never offered. Centred with sides (alternating between the two sides of
        /// the layer) is offered only for members laid in rows, the vertical additional members
        /// and brace groups; a single member has no row to alternate in.
        /// </summary>
        public static bool IsValidForUserInterface(this BraceAddPossiton possition, StudType studType)
        {
            switch (possition)
            {
                case BraceAddPossiton.Unknown:
                    return false;
                case BraceAddPossiton.ToCenterSided:
                    return studType == StudType.VerAdditionalElementStud || studType == StudType.BracingGroupStud;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The caption of the side; a kind of member may have a caption of its own for it, else
        /// the common one is given.
        /// </summary>
        public static string GetCaption(this BraceAddPossiton possition, StudType studType = StudType.INVALID)
        {
            string key = "captionBraceAddPossiton" + Enum.GetName(typeof(BraceAddPossiton), possition);
            string common = FramingLocalizationUtils.GetString(key);
            return studType == StudType.INVALID ? common : FramingLocalizationUtils.GetString(key + studType, common);
        }
    }
}
