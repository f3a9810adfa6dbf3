/*
 * Places point details on a vertical MEP host, orienting each one toward the side of its connected
 * element. If any insertion lacks a side validator or a vector, the whole batch is passed to a
 * plain DetailInserter given this rule. Otherwise each vector becomes the needed face normal, an
 * insert position is found for it, and the insertions are grouped by normal. Each group is
 * inserted, and the successful details go through AfterInsertDetails.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters
{
    public class VerticalMepInserter : DetailInserter
    {
        private SDRule _sdRule;
        public VerticalMepInserter(ElementHost elementHost, IDetailsLayouter detailLayouter, SDRule rule) : base(elementHost, detailLayouter)
        {
            this._sdRule = rule;
        }

        public override IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions, Location searchingDirection)
        {
            // One insertion without a validator or vector is enough to send every insertion down
            // the fallback path.
            bool detailsDoNotHavePlaceOnHostSideValidators = detailInsertions.Any(x => x.PlaceOnHostSideValidator == null || x.PlaceOnHostSideValidator.GetVectorToConnectedElement() == null);
            
            if (detailsDoNotHavePlaceOnHostSideValidators)
            {
                // Builds a fresh inserter on the same host and layouter and gives it this
                // inserter's rule through SetRule.
                DetailInserter inserter = new DetailInserter(this._elementHost, this._layouter);
                inserter.SetRule(this._sdRule);
                foreach (PointDetailInsertion pointInsertion in inserter.InsertDetail(detailInsertions, searchingDirection))
                {
                    yield return pointInsertion;
                }
                yield break;
            }
           


            // Keyed by face normal through _pointEqualityComparer, so vectors the comparer treats
            // as equal share one HostInsertInfo.
            Dictionary<XYZ, HostInsertInfo> hostInfos = new Dictionary<XYZ, HostInsertInfo>(_pointEqualityComparer);
            List<PointDetailInsertion> insertedDetails = new List<PointDetailInsertion>();
            foreach (PointDetailInsertion pointInsertion in detailInsertions)
            {
                XYZ faceVector = pointInsertion.PlaceOnHostSideValidator.GetVectorToConnectedElement();
                faceVector = new FamilyPlacementDatumModelInstance(_familySymbol).GetNeededFaceNormal(faceVector, FamilyPlacementDatumModel.GetVerticalMepHand());
                // When FindInsertPosition returns null, the insertion is dropped and no group is
                // created for it.
                var insertInfo = FindInsertPosition(pointInsertion, faceVector, false);
                if (insertInfo != null)
                {
                    if (!hostInfos.ContainsKey(faceVector))
                    {
                        hostInfos.Add(faceVector, new HostInsertInfo(_elementHostBase, _sdRule, faceVector));
                    }
                    hostInfos[faceVector].InsertInfos.Add(insertInfo);
                }
            }

            foreach (HostInsertInfo hInfo in hostInfos.Values)
            {
                foreach (InsertInfo info in hInfo.InsertInfos)
                {
                    PointDetailInsertion insertedDetail = InsertPointDetail(info, _familySymbol);
                    if (insertedDetail != null)
                    {
                        insertedDetails.Add(insertedDetail);
                    }
                }
            }

            // Only details that were actually inserted reach post-processing, and nothing runs
            // until the result is enumerated.
            var allInsertedDetails = AfterInsertDetails(insertedDetails);
            foreach (PointDetailInsertion det in allInsertedDetails)
            {
                yield return det;
            }
        }
    }
}
