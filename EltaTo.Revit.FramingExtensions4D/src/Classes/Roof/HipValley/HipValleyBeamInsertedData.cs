/*
 * Records one inserted hip or valley roof beam so it can be stored and found again later. The
 * record holds the beam's element id string, its roof beam type, its insert position, and the
 * stable guids of the faces on each side of the beam.
 */
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.Models;
using System;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyBeamInsertedData
    {
        public HipValleyBeamInsertedData()
        {
        }

        public string BeamUid { get; set; }
        public RoofBeamType BeamType { get; set; }

        public string LeftFaceGuid { get; set; }
        public string RightFaceGuid { get; set; }
        public HipValleyBeamInsertedPossition InsertPossition { get; set; }

        public HipValleyBeamInsertedData(string beamUid, RoofBeamM beam,
            HipValleyBeamInsertedPossition insertPossition)
        {
            BeamUid = beamUid;
            BeamType = beam.RoofbeamType;
            InsertPossition = insertPossition;
            
            // When a face is missing, its guid stays null. IsFaceInfoValid and IsFaceInfoEqual
            // both read a null or blank guid as "no face on that side".
            if (beam.LeftFace != null)
            {
                LeftFaceGuid = beam.LeftFace.Guid;
            }
            if (beam.RightFace != null)
            {
                RightFaceGuid = beam.RightFace.Guid;
            }
        }
    }
}
