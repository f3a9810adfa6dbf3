using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What a framing member carries of its frame, kept in an extensible storage entity on the
    /// member: the unique id of the host it was framed on, the unique id the member had when it
    /// was stored (a copy of the member still carries the original's, which finds the segment it
    /// was copied from) and, for a member of an opening, the opening's id.
    /// </summary>
    public class StudInfo
    {
        private static readonly Guid _schemaGuid = new Guid("8F4A2D61-3B7C-4E95-A0D8-51C6E2B94F17");
        private const string HostField = "FrameHostUid";
        private const string StudField = "StudUid";
        private const string OpeningField = "OpeningUid";

        public string FrameHostUid { get; set; }

        public string StudUid { get; set; }

        public string OpeningUID { get; set; }

        private static Schema GetSchema(bool createIfMissing)
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema != null || !createIfMissing)
            {
                return schema;
            }

            var schemaBuilder = new SchemaBuilder(_schemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
            schemaBuilder.SetSchemaName("t4r_StudInfo");
            schemaBuilder.AddSimpleField(HostField, typeof(string));
            schemaBuilder.AddSimpleField(StudField, typeof(string));
            schemaBuilder.AddSimpleField(OpeningField, typeof(string));
            return schemaBuilder.Finish();
        }

        /// <summary>
        /// Marks the element as a member of the frame of the given host; an opening member also
        /// takes its opening's id.
        /// </summary>
        public static void PersistOn(Element element, string frameHostUid, string openingUid = null)
        {
            new StudInfo { FrameHostUid = frameHostUid, StudUid = element.UniqueId, OpeningUID = openingUid }.PersistOn(element);
        }

        public void PersistOn(Element element)
        {
            var schema = GetSchema(true);
            var entity = new Entity(schema);
            entity.Set(schema.GetField(HostField), FrameHostUid ?? string.Empty);
            entity.Set(schema.GetField(StudField), StudUid ?? string.Empty);
            entity.Set(schema.GetField(OpeningField), OpeningUID ?? string.Empty);
            element.SetEntity(entity);
        }

        /// <summary>
        /// The element is no frame member any more: what it carried of its frame is dropped.
        /// </summary>
        public static void Remove(Element element)
        {
            var schema = GetSchema(false);
            if (schema != null)
            {
                element.DeleteEntity(schema);
            }
        }

        /// <summary>
        /// Stores again what the member carries, with the member's own id, once its parameters
        /// were worked out.
        /// </summary>
        public static void PersistElementParameters(Element element)
        {
            var info = GetStudInfoFromElement(element);
            if (info == null)
            {
                return;
            }

            info.StudUid = element.UniqueId;
            info.PersistOn(element);
        }

        public static bool HasStudInfo(Element element)
        {
            return GetStudInfoFromElement(element) != null;
        }

        /// <summary>
        /// The element is a member of an opening's framing.
        /// </summary>
        public static bool StudInfoHasOpeningData(Element element)
        {
            return !string.IsNullOrEmpty(GetStudInfoFromElement(element)?.OpeningUID);
        }

        /// <summary>
        /// What the member carries, or null for an element that is no frame member.
        /// </summary>
        public static StudInfo GetStudInfoFromElement(Element element)
        {
            var schema = GetSchema(false);
            if (element == null || schema == null)
            {
                return null;
            }

            var entity = element.GetEntity(schema);
            if (entity == null || !entity.IsValid())
            {
                return null;
            }

            return new StudInfo
            {
                FrameHostUid = entity.Get<string>(HostField),
                StudUid = entity.Get<string>(StudField),
                OpeningUID = entity.Get<string>(OpeningField)
            };
        }

        public Element GetFrameHostAsElement(Document doc)
        {
            return string.IsNullOrEmpty(FrameHostUid) ? null : CollectorUtils.GetElement(doc, FrameHostUid);
        }

        public FramingHost GetFrameHost(Document doc)
        {
            var host = GetFrameHostAsElement(doc);
            return host == null ? null : new FramingHost(host);
        }
    }
}
