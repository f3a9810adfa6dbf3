/*
 * Wraps one missing-type entry for the framing report around whichever of three type records is
 * set, and exposes uniform UID and name properties for list binding and repair. Each getter checks
 * TypeInfo, then TypeInfo2, then TypeInfo3, and answers from the first non-null one, so when more
 * than one is set the later ones are never read. Several getters prefer the
 * OriginallyNotFoundInProject record when it is present, which keeps the identity of the type that
 * was missing rather than the one the record now holds. Setters write to every record that is set.
 * With no record set, every getter returns an empty string.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    using Autodesk.Revit.DB;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

    public class AssemblyErrorLogItemFraming : ITypeUIDAndUpdate
    {
        /// <summary>
        /// Set from the framingUid argument of FramingMissingTypesErrorLoger.Log; stays empty until
        /// then.
        /// </summary>
        public string FramingUid { get; set; } = "";

        /// <summary>
        /// The two Log overloads fill TypeInfo or TypeInfo2 respectively and leave TypeInfo3 unset;
        /// all getters below read the three records in declaration order.
        /// </summary>
        public CommonTypeInfoBase TypeInfo { get; set; }
        public SerializedType TypeInfo2 { get; set; }
        public OriginalTypeInfoNotFoundInCurrentProject TypeInfo3 { get; set; }

        /// <summary>
        /// Filled only by the SerializedType overload of Log; the CommonTypeInfoBase overload
        /// leaves it empty.
        /// </summary>
        public string ConfigurationPath { get; set; } = "";

        public string Message { get; set; } = "";
        /// <summary>
        /// Default grouping and sort key of the report list, so entries logged through the
        /// CommonTypeInfoBase overload keep the empty default and land together in one group.
        /// </summary>
        public string LocationOnForm { get; set; } = "";

        /// <summary>
        /// Returns the UID as first recorded: if the active record carries
        /// OriginallyNotFoundInProject, that record's UID wins over the active record's own. The
        /// setter writes TypeUID on every non-null record but not on OriginallyNotFoundInProject,
        /// so after a new UID is written this getter can still return the old one while NewTypeUID
        /// returns the new one.
        /// </summary>
        public string TypeUID
        {
            get
            {
                if (TypeInfo != null)
                {
                    if (TypeInfo.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo.OriginallyNotFoundInProject.TypeUID;
                    }
                    return TypeInfo.TypeUID;
                }
                if (TypeInfo2 != null)
                {
                    if (TypeInfo2.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo2.OriginallyNotFoundInProject.TypeUID;
                    }
                    return TypeInfo2.TypeUID;
                }
                if (TypeInfo3 != null)
                {
                    return TypeInfo3.TypeUID;
                }
                return string.Empty;
            }
            set
            {
                if (TypeInfo != null)
                {
                    TypeInfo.TypeUID = value;
                }
                if (TypeInfo2 != null)
                {
                    TypeInfo2.TypeUID = value;
                }
                if (TypeInfo3 != null)
                {
                    TypeInfo3.TypeUID = value;
                }
            }
        }
        /// <summary>
        /// Current UID of the active record, bypassing OriginallyNotFoundInProject; the setter does
        /// exactly what the TypeUID setter does.
        /// </summary>
        public string NewTypeUID
        {
            get
            {
                if (TypeInfo != null)
                {
                    return TypeInfo.TypeUID;
                }
                if (TypeInfo2 != null)
                {
                    return TypeInfo2.TypeUID;
                }
                if (TypeInfo3 != null)
                {
                    return TypeInfo3.TypeUID;
                }

                return string.Empty;
            }
            set
            {
                if (TypeInfo != null)
                {
                    TypeInfo.TypeUID = value;
                }
                if (TypeInfo2 != null)
                {
                    TypeInfo2.TypeUID = value;
                }
                if (TypeInfo3 != null)
                {
                    TypeInfo3.TypeUID = value;
                }
            }
        }

        /// <summary>
        /// Calls UpdateTypeInfo on each of TypeInfo and TypeInfo2 that is set, passing the Revit
        /// document; TypeInfo3 has no update step, and with neither set nothing happens.
        /// </summary>
        public void Update(Document doc)
        {
            if (TypeInfo != null)
            {
                TypeInfo.UpdateTypeInfo(doc);
            }
            if (TypeInfo2 != null)
            {
                TypeInfo2.UpdateTypeInfo(doc, false, false);
            }
        }
        /// <summary>
        /// Label made of family name, a colon and a space, then type name, read from
        /// OriginallyNotFoundInProject when present; for example family "Stud" and type "2x4" give
        /// "Stud: 2x4".
        /// </summary>
        public string Name
        {
            get
            {
                if (TypeInfo != null)
                {
                    if (TypeInfo.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo.OriginallyNotFoundInProject.TypeFamilyName + ": " + TypeInfo.OriginallyNotFoundInProject.TypeName;
                    }
                    return TypeInfo.TypeFamilyName + ": " + TypeInfo.TypeName;
                }
                if (TypeInfo2 != null)
                {
                    if (TypeInfo2.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo2.OriginallyNotFoundInProject.TypeFamilyName + ": " + TypeInfo2.OriginallyNotFoundInProject.TypeName;
                    }
                    return TypeInfo2.TypeFamilyName + ": " + TypeInfo2.TypeName;
                }
                if (TypeInfo3 != null)
                {
                    return TypeInfo3.TypeFamilyName + ": " + TypeInfo3.TypeName;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Family name of the type that was missing, read through OriginallyNotFoundInProject when
        /// present, using the same record order as Name.
        /// </summary>
        public string MissingTypeFamilyName
        {
            get
            {
                if (TypeInfo != null)
                {
                    if (TypeInfo.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo.OriginallyNotFoundInProject.TypeFamilyName;
                    }
                    return TypeInfo.TypeFamilyName;
                }
                if (TypeInfo2 != null)
                {
                    if (TypeInfo2.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo2.OriginallyNotFoundInProject.TypeFamilyName;
                    }
                    return TypeInfo2.TypeFamilyName;
                }
                if (TypeInfo3 != null)
                {
                    return TypeInfo3.TypeFamilyName;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Same lookup as MissingTypeFamilyName, returning the type name instead.
        /// </summary>
        public string MissingTypeName
        {
            get
            {
                if (TypeInfo != null)
                {
                    if (TypeInfo.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo.OriginallyNotFoundInProject.TypeName;
                    }
                    return TypeInfo.TypeName;
                }
                if (TypeInfo2 != null)
                {
                    if (TypeInfo2.OriginallyNotFoundInProject != null)
                    {
                        return TypeInfo2.OriginallyNotFoundInProject.TypeName;
                    }
                    return TypeInfo2.TypeName;
                }
                if (TypeInfo3 != null)
                {
                    return TypeInfo3.TypeName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Family name of the active record itself, bypassing OriginallyNotFoundInProject, so it
        /// can differ from MissingTypeFamilyName whenever that record is present.
        /// </summary>
        public string TypeFamilyName
        {
            get
            {
                if (TypeInfo != null)
                {
                    return TypeInfo.TypeFamilyName;
                }
                if (TypeInfo2 != null)
                {
                    return TypeInfo2.TypeFamilyName;
                }
                if (TypeInfo3 != null)
                {
                    return TypeInfo3.TypeFamilyName;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Type-name counterpart of TypeFamilyName, with the same record order and empty result.
        /// </summary>
        public string TypeName
        {
            get
            {
                if (TypeInfo != null)
                {
                    return TypeInfo.TypeName;
                }
                if (TypeInfo2 != null)
                {
                    return TypeInfo2.TypeName;
                }
                if (TypeInfo3 != null)
                {
                    return TypeInfo3.TypeName;
                }
                return string.Empty;
            }
        }
    }
}
