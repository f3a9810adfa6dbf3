using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace EltaTo.Repository.GeometryRepository
{
    /// <summary>
    /// The record of how a part was split, kept on the part in an extensible storage entity: read
    /// from one part and put as it is on another (a part split the same way).
    /// </summary>
    public class PartSplitInfoProvider
    {
        private static readonly Guid SchemaGuid = new Guid("EEB122B2-37B8-4D78-9E4D-26ACD6159FD2");

        /// <summary>
        /// The part's record; null when the part keeps none.
        /// </summary>
        public Entity Provide(Element part)
        {
            Schema schema = Schema.Lookup(SchemaGuid);
            Entity entity = part == null || schema == null ? null : part.GetEntity(schema);
            return entity != null && entity.IsValid() ? entity : null;
        }

        /// <summary>
        /// Puts the record on the part, in place of the one it kept.
        /// </summary>
        public bool SetValue(Element part, Entity splitInfo)
        {
            if (part == null || splitInfo == null || !splitInfo.IsValid())
            {
                return false;
            }

            part.SetEntity(splitInfo);
            return true;
        }
    }
}
