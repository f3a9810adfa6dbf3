/*
 * Tracks which hip and valley beams were inserted for one host element and compound-structure
 * layer, and removes them from the Revit document. A record is stored as XML in a DataStorage
 * element through HipValleyPeristance. The delete methods turn the stored element ids into element
 * deletions, and some of them also prune the in-memory InsertedHipValleyBeams list. Changes made
 * to that list reach the document only after Persist is called again. Beams can be matched and
 * filtered by roof beam type, face guids, insert position and pinned state.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Utilities.SerializationUtils;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyInsertedData
    {
        private string _hostGuid = string.Empty;
        /// <summary>
        /// Plain element ids with no type or face data. ObsoletedDelete deletes all of them
        /// whenever DeleteAllBeams runs, whatever filter is given.
        /// </summary>
        private List<string> _insertedBeams = new List<string>();

        public string CompoundStructureLayerGuid { get; set; }

        /// <summary>
        /// Not written to XML, so a record read back from storage has no Ds; callers pass the
        /// DataStorage to Persist explicitly.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DataStorage Ds { get; set; }

        public string HostGuid { get => _hostGuid; set => _hostGuid = value; }
        
        public List<string> InsertedBeams { get => _insertedBeams; set => _insertedBeams = value; }

        public List<HipValleyBeamInsertedData> InsertedHipValleyBeams { get; set; } = new List<HipValleyBeamInsertedData>();

        public void Persist(Autodesk.Revit.DB.Document doc, DataStorage dataStorage)
        {
            HipValleyPeristance.Persist(doc, this, dataStorage);
        }

        /// <summary>
        /// Removes every stored record whose host element no longer resolves in the document. It
        /// deletes that record's beams and its DataStorage element. An entry whose XML failed to
        /// deserialize has a null Value; its check throws, the exception is caught, and the entry
        /// is left untouched.
        /// </summary>
        public static void DeleteWithInvalidHostUid(Autodesk.Revit.DB.Document doc)
        {
            List<DataStorageAndEntityAndValue<HipValleyInsertedData>> allInserted = HipValleyPeristance
                .GetAllDataStoragesWithEntities<HipValleyInsertedData>(doc);
            try
            {
                // The loop runs backwards so that RemoveAt does not shift entries that are still
                // to be visited. The list is local, so the removal only keeps it in step with the
                // deletions.
                for (int i = allInserted.Count - 1; i >= 0; i--)
                {
                    var existing = allInserted[i];
                    try
                    {
                        if (!existing.Value.HostStillExists(doc))
                        {
                            DeleteFromProject(doc, existing);
                            allInserted.RemoveAt(i);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null filter deletes beams of every roof beam type. The beams are deleted first and the
        /// DataStorage element last; an exception at any step ends the method silently.
        /// </summary>
        private static void DeleteFromProject(Autodesk.Revit.DB.Document doc,
            DataStorageAndEntityAndValue<HipValleyInsertedData> existing)
        {
            try
            {
                existing.Value.DeleteAllBeams(doc, null);
                doc.DeleteElement(existing.StorageAndEntity.DataStorage);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads every record fresh from the document and matches each one on this instance's
        /// HostGuid but on the given layer guid and layer type, not on this instance's own
        /// CompoundStructureLayerGuid. Only elements are deleted; the stored records are not
        /// rewritten.
        /// </summary>
        public void DeleteAlreadyExisting(Autodesk.Revit.DB.Document doc, Predicate<RoofBeamType> roofBeamTypeFilter,
            string compoundStructureLayerGuid, FrameLayerType frameLayerType)
        {
            List<HipValleyInsertedData> allInserted = HipValleyPeristance.GetAllPersisted<HipValleyInsertedData>(doc);
            foreach (HipValleyInsertedData hipValleyInsertedData in allInserted)
            {
                if (hipValleyInsertedData.IsEqual(HostGuid, compoundStructureLayerGuid, frameLayerType))
                {
                    hipValleyInsertedData.DeleteAllBeams(doc, roofBeamTypeFilter);
                }
            }
        }

        /// <summary>
        /// InsertedHipValleyBeams is not cleared here. All deletions run inside one try, so an
        /// exception on one beam stops the deletions that would follow it.
        /// </summary>
        public void DeleteAllBeams(Autodesk.Revit.DB.Document doc, Predicate<RoofBeamType> roofBeamTypeFilter)
        {
            try
            {
                ObsoletedDelete(doc);
                foreach (var insertedBeam in InsertedHipValleyBeams)
                {
                    // A null filter matches every beam type.
                    if (roofBeamTypeFilter == null || roofBeamTypeFilter(insertedBeam.BeamType)) 
                    {
                        doc.DeleteElement(insertedBeam.BeamUid);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes each beam that passes the filter and has a face guid that no longer resolves to
        /// an element, and drops it from InsertedHipValleyBeams. The record must be persisted again
        /// for the pruned list to be saved.
        /// </summary>
        public void DeleteBeamsWithInvalidFaceInfo(Autodesk.Revit.DB.Document doc,Predicate<RoofBeamType> roofBeamTypeFilter)
        {
            try
            {
                for (int i = InsertedHipValleyBeams.Count - 1; i >= 0; i--)
                {
                    var insertedBeam = InsertedHipValleyBeams[i];
                    if ((roofBeamTypeFilter == null || roofBeamTypeFilter(insertedBeam.BeamType))
                        && !IsFaceInfoValid(doc, insertedBeam))
                    {
                        doc.DeleteElement(insertedBeam.BeamUid);
                        InsertedHipValleyBeams.RemoveAt(i);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A blank guid means there is no face on that side and counts as valid. A set guid must
        /// parse and resolve to an element. Example: a left guid that fails to parse gives a null
        /// reference, so the result is false even when the right face resolves.
        /// </summary>
        private static bool IsFaceInfoValid(Autodesk.Revit.DB.Document doc, HipValleyBeamInsertedData insertedBeam)
        {
            bool valid = true;

            if (!string.IsNullOrWhiteSpace(insertedBeam.LeftFaceGuid))
            {
                var leftReference = ParseReference(doc, insertedBeam.LeftFaceGuid);
                if (leftReference == null || CollectorUtils.GetElement(doc, leftReference) == null)
                {
                    valid = false;
                }
            }

            if (!string.IsNullOrWhiteSpace(insertedBeam.RightFaceGuid))
            {
                var rightReference = ParseReference(doc, insertedBeam.RightFaceGuid);
                if (rightReference == null || CollectorUtils.GetElement(doc, rightReference) == null)
                {
                    valid = false;
                }
            }

            return valid;
        }

        /// <summary>
        /// Returns null instead of throwing when the stable representation cannot be parsed for
        /// this document.
        /// </summary>
        private static Reference ParseReference(Autodesk.Revit.DB.Document doc, string stableRepresentation)
        {
            Reference reference = null;
            try
            {
                reference = Reference.ParseFromStableRepresentation(doc, stableRepresentation);
            }
            catch
            {
            }
            return reference;
        }

        /// <summary>
        /// Deletes every stored beam that IsFaceInfoEqual matches, not only the first, and removes
        /// each one from the list. When deletePinned is false, a matched beam that is pinned stays
        /// in both the document and the list.
        /// </summary>
        public void DeleteEqualBeam(RoofBeamM beam, Autodesk.Revit.DB.Document doc,
            HipValleyBeamInsertedPossition insertPossition,
            bool deletePinned=true)
        {
            try
            {
                if (beam != null)
                {
                    for (int i = InsertedHipValleyBeams.Count - 1; i >= 0; i--)
                    {
                        var insertedBeam = InsertedHipValleyBeams[i];
                        // The loop runs backwards because matched entries are removed with
                        // RemoveAt while iterating.
                        if (IsFaceInfoEqual(beam, insertedBeam, insertPossition))
                        {
                            bool wasDeleted = true;
                            if (!deletePinned && doc != null && doc.GetElement(insertedBeam.BeamUid)?.Pinned == true)
                            {
                                wasDeleted = false;
                            }
                            
                            if (wasDeleted)
                            {
                                doc.DeleteElement(insertedBeam.BeamUid);
                                InsertedHipValleyBeams.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private static bool IsFaceInfoEqual(RoofBeamM beam, HipValleyBeamInsertedData insertedBeam,
            HipValleyBeamInsertedPossition insertPossition)
        {
            bool isFaceInfoEqual = false;
            if (insertedBeam.BeamType == beam.RoofbeamType)
            {
                // A missing face becomes "", and a stored guid that is null when absent is read
                // as "" so the two compare equal.
                string beamleftGuid = "";
                if (beam.LeftFace != null)
                {
                    beamleftGuid = beam.LeftFace.Guid;
                }

                string beamrightGuid = "";
                if (beam.RightFace != null)
                {
                    beamrightGuid = beam.RightFace.Guid;
                }
                
                // The side order is ignored. A stored pair (A, B) matches a beam whose left and
                // right faces are (B, A).
                isFaceInfoEqual = ((insertedBeam.LeftFaceGuid ?? "") == beamleftGuid && (insertedBeam.RightFaceGuid ?? "") == beamrightGuid) ||
                                  ((insertedBeam.RightFaceGuid ?? "") == beamleftGuid && (insertedBeam.LeftFaceGuid ?? "") == beamrightGuid);
                // BOTH_POSSITION as the requested position matches a stored beam of any position;
                // any other value must equal the stored one.
                isFaceInfoEqual = isFaceInfoEqual && 
                                  (insertPossition == HipValleyBeamInsertedPossition.BOTH_POSSITION ||
                                      insertPossition == insertedBeam.InsertPossition);
            }
            return isFaceInfoEqual;
        }

        /// <summary>
        /// The filter used by DeleteAllBeams does not apply here, and the id list is left as it is.
        /// </summary>
        public void ObsoletedDelete(Autodesk.Revit.DB.Document doc)
        {
            if (doc != null && _insertedBeams != null)
            {
                foreach (var beamuid in _insertedBeams)
                {
                    doc.DeleteElement(beamuid);
                }
            }
        }

        /// <summary>
        /// HostGuid must equal hostUid exactly. A Frame layer request also matches a record stored
        /// with a blank layer guid. Example: a record with layer guid "" matches the call ("h",
        /// "L1", Frame) when its host is "h", but not the call ("h", "L1", another type).
        /// </summary>
        public bool IsEqual(string hostUid, string compoundStructureLayerGuid, FrameLayerType frameLayerType)
        {
            if (HostGuid == hostUid)
            {
                if (CompoundStructureLayerGuid == compoundStructureLayerGuid)
                {
                    return true;
                }

                if (frameLayerType == FrameLayerType.Frame &&
                    string.IsNullOrWhiteSpace(CompoundStructureLayerGuid))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when HostGuid still resolves to an element through CollectorUtils.
        /// </summary>
        public bool HostStillExists(Autodesk.Revit.DB.Document doc)
        {
            return CollectorUtils.GetElement(doc, HostGuid) != null;
        }
    }
}
