using System;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.PersistanceUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Kept on an opening element: the unique id the opening had when its host was framed. A copy
    /// of the opening (made when a framed host is copied) keeps it, and so tells the opening it
    /// was copied from.
    /// </summary>
    public class FrameOpeningidentityInfo
    {
        public string OpeningUniqueId { get; set; }

        private static GeneralElementSchema<FrameOpeningidentityInfo> GetSchema()
        {
            return new GeneralElementSchema<FrameOpeningidentityInfo>(
                guid: new Guid("F23184D2-6046-40BE-A982-C24A645EA861"),
                schemaName: "Tools4Revit_Framing_Opening_Identity_Schema",
                schemaDescription: "Entity for the identity of a framed opening",
                variableName: "OpeningIdentity");
        }

        /// <summary>
        /// Writes the opening's own unique id on it; nothing for no opening.
        /// </summary>
        public static void Persist(Element opening)
        {
            if (opening == null)
            {
                return;
            }

            GetSchema().SaveInfo(opening, new FrameOpeningidentityInfo { OpeningUniqueId = opening.UniqueId });
        }
    }
}
