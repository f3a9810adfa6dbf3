/*
 * Groups connection records by point and keeps only points shared by more than one record. A
 * double-sided X-axis location in the rule keeps every record at such a point; otherwise one
 * record is kept, preferring one whose direction matches that location. Records alone at their
 * point are dropped, and an exception returns whatever was collected so far.
 */
using EltaTo.Geometry.Comparers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
    /// <summary>
    /// when you create X connection joins are not working well and sometimes are duplicated 
    /// this class manage and merge joins that are on same points 
    /// </summary>
    public class XTypeConnectionMergeConnectionsManager
    {
        private readonly ElementHost _host;
        private readonly ConnectionDirection _connection;
        private readonly SDRule _rule;
        public XTypeConnectionMergeConnectionsManager(ElementHost host, SDRule rule)
        {
            _host = host;
            _rule = rule;
        }

        public List<ConnectionData> MergeXJoins(List<ConnectionData> joins, ConnTypeSettings connTypeSettings)
        {
            var resultJoins = new List<ConnectionData>();
            try
            {
                // Groups are formed by PointEqualityComparer rather than by XYZ reference
                // equality.
                foreach (var points in joins.GroupBy(x => x.Point, new PointEqualityComparer()))
                {
                    if (points.Count() > 1)
                    {
                        if (_rule.XAxis.Location.IsDoubleSidedLocation())
                        {
                            resultJoins.AddRange(points);
                        }
                        else
                        {
                            // For example, with three records at one point and none matching the
                            // X-axis location, the first record in input order is kept.
                            var sharedJoin = points.FirstOrDefault(x => x.ConnectionDirection == _rule.XAxis.Location);
                            if (sharedJoin == null)
                            {
                                sharedJoin = points.FirstOrDefault();
                            }

                            resultJoins.Add(sharedJoin);
                        }
                    }
                }
            }
            catch
            {

            }

            return resultJoins;
        }
    }
}
