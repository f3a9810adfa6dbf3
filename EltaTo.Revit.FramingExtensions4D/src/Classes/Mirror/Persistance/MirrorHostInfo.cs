/*
 * Defines the record kept on an original host, which lists the UniqueIds of copies mirrored from
 * it. It also defines the schema storing that record and a provider whose SetValue merges new ids
 * into what the element already holds. Because of this merge, mirroring one host several times
 * keeps every copy's id.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Common.Persistance.ExtendedData;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror.Persistance
{
    public class MirrorHostInfo
    {
        /// <summary>
        /// Starts empty rather than null, so Add and AddRange can be called on a newly made
        /// instance.
        /// </summary>
        public List<string> MirroredFromThis = new List<string>();

        public MirrorHostInfo() { }

        public MirrorHostInfo(string mirroredHostFromThis) 
        {
            MirroredFromThis.Add(mirroredHostFromThis);
        }

        public void Add(MirrorHostInfo info)
        {
            // Null records and empty lists are ignored; ids are appended without removing
            // duplicates.
            if (info != null && info.MirroredFromThis?.Any() == true)
            {
                MirroredFromThis.AddRange(info.MirroredFromThis);
            }
        }
    }

    public class MirrorHostInfoSchemaProvider : IProvider<GeneralElementSchema<MirrorHostInfo>>
    {
        public GeneralElementSchema<MirrorHostInfo> Provide()
        {
            // Separate GUID from the copy-side schema; the two share only the field name.
            return new GeneralElementSchema<MirrorHostInfo>(
                                        guid: new Guid("CBA75DE8-3E05-442D-BF5F-7A9F361FA6F1"),
                                        schemaName: "Tools4Revit_Framing_Mirror_Host_Schema",
                                        schemaDescription: "Entity for mirrored frame host tracking",
                                        variableName: "MirrorInfo");
        }
    }

    public class MirrorHostInfoProvider : InfoFromExtendedDataSchemaProvider<MirrorHostInfo>, IValueSetter<Element, MirrorHostInfo>
    {
        public MirrorHostInfoProvider() : base(new MirrorHostInfoSchemaProvider()) { }

        public bool SetValue(Element element, MirrorHostInfo info)
        {
            // The stored list is read first and the new ids appended. If the element holds [A] and
            // info holds [B], [A, B] is saved; with nothing stored, info is saved as given.
            var savedData = Provide(element);
            if (savedData != null)
            {
                savedData.Add(info);
                info = savedData;
            }
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }

        public bool ClearPersistedData(Element element)
        {
            // Clears the whole list, not a single copy's id.
            PersistanceSchemaProvider?.Provide().DeleteAllFrom(element);
            return true;
        }
    }
}
