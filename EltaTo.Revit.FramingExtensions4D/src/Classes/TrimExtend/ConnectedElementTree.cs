/*
 * Generic tree of connected elements: the tree holds its root node, and each node keeps its parent
 * (null at the root), its data and a list of children.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class ConnectedElementTree<T>
    {
        public ConnectedElementsNode<T> RootNode;
    }

    public class ConnectedElementsNode<T>
    {
        public ConnectedElementsNode<T> Parent;
        public T NodeData;
        public List<ConnectedElementsNode<T>> Childs = new List<ConnectedElementsNode<T>>(); 
    }
}
