/*
 * Defines the record stored on a mirrored copy, which names its original host by UniqueId. It also
 * defines the extensible-storage schema that holds the record and a provider that writes it to or
 * deletes it from an element. Writing replaces whatever the element held before.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Common.Persistance.ExtendedData;
using EltaTo.ElementUtils.PersistanceUtils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance
{
    public class MirroredFrameHostInfo
    {
        public string OriginalHost;
        public MirroredFrameHostInfo()
        {
        }
        public MirroredFrameHostInfo(string originalHost)
        {
            OriginalHost = originalHost;
        }
    }

    public class MirroredFrameHostInfoSchemaProvider : IProvider<GeneralElementSchema<MirroredFrameHostInfo>>
    {
        public GeneralElementSchema<MirroredFrameHostInfo> Provide()
        {
            // The schema is identified by this GUID. Data saved under it can only be read back
            // while the GUID stays the same, and it differs from the original-host schema so both
            // records can sit on one element.
            return new GeneralElementSchema<MirroredFrameHostInfo>(
                                        guid: new Guid("608FEDE9-F70B-4B9B-A91B-041099B921A3"),
                                        schemaName: "Tools4Revit_Framing_Mirror_Schema",
                                        schemaDescription: "Entity for mirrored frame host tracking",
                                        variableName: "MirrorInfo");
        }
    }

    public class MirroredFrameHostInfoProvider : InfoFromExtendedDataSchemaProvider<MirroredFrameHostInfo>,
                                                IValueSetter<Element, MirroredFrameHostInfo>
    {
        public MirroredFrameHostInfoProvider() : base(new MirroredFrameHostInfoSchemaProvider()) { }

        public bool SetValue(Element element, MirroredFrameHostInfo info)
        {
            // If no schema provider is set, nothing is saved, yet true is still returned.
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }

        public bool ClearPersistedData(Element element)
        {
            // Removes every entity of this schema from the element; true is returned whether or
            // not anything existed.
            PersistanceSchemaProvider?.Provide().DeleteAllFrom(element);
            return true;
        }
    }
}
