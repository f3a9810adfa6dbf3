/*
 * Finds the roof hosting a side beam. It first takes the frame host recorded in the beam's stud
 * info. Failing that, it searches the hip/valley insertion records stored in the document for one
 * listing the beam's UniqueId and takes that record's host. Either candidate is then followed
 * through created-panel host links to the outermost host. Any exception or missing host yields
 * null.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.SplitExtentions.Persistance.Schemas;
using System.Collections.Generic;
using EltaTo.SplitExtentions.Models;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof
{
    public class SideBeamHostRoofProvider : IValueProvider<Element, Element>
    {
        DocumentContainer _docH;

        /// <summary>
        /// Hip/valley records are loaded on the first lookup that needs them and kept for the life
        /// of this instance, so records added later are not seen.
        /// </summary>
        List<DataStorageAndEntityAndValue<HipValleyInsertedData>> _persisted;
        public SideBeamHostRoofProvider(DocumentContainer docH)
        {
            _docH = docH;
           
        }

        public Element Provide(Element item)
        {
            try
            {
                //beamDirect host
                
                Element host = GetRoofsHostIfPossible(StudInfo.GetStudInfoFromElement(item)?.GetFrameHostAsElement(_docH.Doc));

                if(host != null) return host;

                //beam host ??? for flattened beams host is the designation beam

                if (_persisted == null) _persisted = HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(_docH.Doc);
                if (_persisted != null)
                {
                    //uses hip valley entity, shared for the all types of inserted roof beams
                    foreach (DataStorageAndEntityAndValue<HipValleyInsertedData> p in _persisted)
                    {
                        // Records are visited in list order, and each list from its end, returning
                        // on the first match.
                        for (int i = p.Value.InsertedHipValleyBeams.Count - 1; i >= 0; i--)
                        {
                            if (p.Value.InsertedHipValleyBeams[i].BeamUid == item.UniqueId)
                            {
                                return GetRoofsHostIfPossible(CollectorUtils.GetElement(_docH.Doc, p.Value.HostGuid));
                            }
                        }
                    }
                }

                return null;
            }
            catch
            {

            }
            return null;
        }


        /// <summary>
        /// priority to attached roof if truss's host is a blnket roof
        /// </summary>
        /// <param name="roof"></param>
        /// <returns></returns>
        Element GetRoofsHostIfPossible(Element roof)
        {
            try
            {
                if (roof != null)
                {
                    //check for flattened roof
                    SidePanel p = CreatedPanelPersistanceSchema.GetInfoFromElement(roof);
                    // A roof with created-panel info whose host resolves is replaced by that host,
                    // recursively; e.g. panel A hosted on panel B hosted on roof R returns R,
                    // while an unresolved host GUID stops at the current element.
                    if (!string.IsNullOrWhiteSpace(p?.HostGUID))
                    {
                        Element eHost = CollectorUtils.GetElement(_docH.Doc, p.HostGUID);
                        if (eHost != null)
                        {
                            return GetRoofsHostIfPossible(eHost);
                        }
                        else
                        {
                            return roof;
                        }
                    }
                    else
                    {
                        return roof;
                    }

                }
            }
            catch
            {

            }
            return null;
        }
    }
}
