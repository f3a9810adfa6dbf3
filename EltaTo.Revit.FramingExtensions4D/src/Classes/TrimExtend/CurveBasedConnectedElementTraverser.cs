/*
 * Walks outward from a start framing element through touching elements of the same type and builds
 * a tree of element ends. A node for an entry end gets a child for the opposite end of the same
 * element. That child's children are the neighbours touching the far end. A shared visited map
 * from element UniqueId to end indices (0 or 1) stops any element end from being added twice,
 * which also ends the recursion on loops.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using System.Linq;
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class CurveBasedConnectedElementTraverser
    {
        private readonly Element _startElement;
        private readonly IElementNeaerPointDetector _nearDetector;
        private readonly double _tolerance;
        /// <summary>
        /// Maps an element's UniqueId to the end indices already placed in the tree; AddChild both
        /// reads and fills it.
        /// </summary>
        private readonly Dictionary<string, List<int>> _visited = new Dictionary<string, List<int>>();

        public CurveBasedConnectedElementTraverser(Element startElement)
        {
            this._startElement = startElement;

            // The value from FramingBeamUtils.GetB is the tolerance for both the near-element
            // search and the connection test.
            _tolerance = FramingBeamUtils.GetB(_startElement);
            _nearDetector = new ElementDetectorByDistance(_startElement.Category.GetBuiltInCategory(), _tolerance, _startElement.Document,
                (Element element) =>
                {
                    // Only elements of the start element's type are returned as neighbours.
                    return element.GetTypeId() == this._startElement.GetTypeId();
                });
        }

        public ConnectedElementTree<EndPointAndElement<Element>> Traverse()
        {
            var rootNode = new ConnectedElementsNode<EndPointAndElement<Element>>()
            {
                Parent = null,
                NodeData = new EndPointAndElement<Element>(0, _startElement)
            };
            // End 0 of the start element is marked visited before the walk, so no neighbour chain
            // can add it again.
            _visited.Add(_startElement.UniqueId, new List<int>() { 0 });
            Traverse(rootNode, 0);
            // End 1 of the start element is attached under the root directly, not through
            // AddChild, and walked second, so the tree covers both directions.
            var node = new ConnectedElementsNode<EndPointAndElement<Element>>()
            {
                Parent = rootNode,
                NodeData = new EndPointAndElement<Element>(1, _startElement)
            };
            rootNode.Childs.Add(node);
            Traverse(node, 1);
            return new ConnectedElementTree<EndPointAndElement<Element>>()
            {
                RootNode = rootNode
            };
        }

        private void Traverse(ConnectedElementsNode<EndPointAndElement<Element>> node, int endPoint)
        {
            var locationCurve = node.NodeData.Element.GetLocationCurveCurve();
            var nearElements = _nearDetector.GetElementsNearEnd(locationCurve.GetEndPoint(endPoint), _startElement.Document, node.NodeData.Element.Id);
            foreach (var nearElement in nearElements)
            {
                var connectionData = CurveConnectionUtils.GetCurvesConnectionData(locationCurve, nearElement.GetLocationCurveCurve(), _tolerance);
                // A neighbour counts only if the connection is at this node's end. Its node
                // records the neighbour's touching end, e.g. a neighbour touching with its end 1
                // becomes a node with EndPoint 1.
                if (connectionData.IsConnected && connectionData.ConnectionInfo.FirstCurveEndPointInConnection == endPoint)
                {
                    var childNode = new ConnectedElementsNode<EndPointAndElement<Element>>()
                    {
                        Parent = node,
                        NodeData = new EndPointAndElement<Element>(connectionData.ConnectionInfo.SecondCurveEndPointInConnection, nearElement)
                    };
                    var added = AddChild(node, childNode);
                    if (!added)
                    {
                        // If one neighbour end has already been visited, it is skipped and the scan
                        // moves on to the remaining neighbours at this end.
                        continue;
                    }
                }
            }
            // Each child entered at end e gets a child for end (e+1)%2, so 0 gives 1 and 1 gives
            // 0. The walk continues from that far end only if it was not yet visited.
            foreach (var child in node.Childs)
            {
                var childData = child.NodeData;
                var childNode = new ConnectedElementsNode<EndPointAndElement<Element>>()
                {
                    Parent = child,
                    NodeData = new EndPointAndElement<Element>((childData.EndPoint + 1) % 2, childData.Element)
                };
                var added = AddChild(child, childNode);
                if (added)
                {
                    Traverse(childNode, childNode.NodeData.EndPoint);
                }
            }
        }

        /// <summary>
        /// Adds the child and records its element end as visited, or returns false without adding
        /// when that element end is already recorded.
        /// </summary>
        private bool AddChild(ConnectedElementsNode<EndPointAndElement<Element>> node, ConnectedElementsNode<EndPointAndElement<Element>> childNode)
        {
            if (_visited.ContainsKey(childNode.NodeData.Element.UniqueId))
            {
                if (_visited[childNode.NodeData.Element.UniqueId].Contains(childNode.NodeData.EndPoint))
                {
                    return false;
                }
            }
            node.Childs.Add(childNode);
            if (!_visited.ContainsKey(childNode.NodeData.Element.UniqueId))
            {
                _visited.Add(childNode.NodeData.Element.UniqueId, new List<int>() { childNode.NodeData.EndPoint });
            }
            else
            {
                _visited[childNode.NodeData.Element.UniqueId].Add(childNode.NodeData.EndPoint);
            }
            return true;
        }
    }
}
