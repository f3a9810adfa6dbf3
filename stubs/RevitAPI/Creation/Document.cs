// Stand-in for the host API (RevitAPI): Autodesk.Revit.Creation.Document, creation methods of a project document.
// Created elements go into the document with their location, type, host and category.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class Document : ItemFactoryBase
    {
        internal Document(Autodesk.Revit.DB.Document document)
            : base(document)
        {
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), null, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), null, level, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType) =>
            Place(symbol, new LocationPoint(location), host, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, XYZ referenceDirection, Element host, StructuralType structuralType)
        {
            FamilyInstance instance = Place(symbol, new LocationPoint(location), host, null, structuralType);
            instance.HandOrientation = referenceDirection.Normalize();
            return instance;
        }

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            if (curve == null || !curve.IsBound)
                throw new Exceptions.ArgumentException("The curve is unbound.");
            return Place(symbol, new LocationCurve(curve), null, level, structuralType);
        }

        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView) =>
            Place(symbol, new LocationPoint(origin), null, null, StructuralType.NonStructural, specView);

        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, View specView) =>
            Place(symbol, new LocationCurve(line), null, null, StructuralType.NonStructural, specView);

        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            // Host stays null for face placement here, with only HostFace set; Revit reports the
            // element owning the face as the instance's host.
            FamilyInstance instance = Place(symbol, new LocationPoint(location), null, null, StructuralType.NonStructural);
            instance.HostFace = face?.Reference;
            instance.HandOrientation = referenceDirection.Normalize();
            // On a planar face the instance faces across its hand: the face normal crossed with the hand.
            XYZ facing = (face as PlanarFace)?.FaceNormal.CrossProduct(instance.HandOrientation);
            if (facing != null && !facing.IsZeroLength())
                instance.FacingOrientation = facing.Normalize();
            return instance;
        }

        public FamilyInstance NewFamilyInstance(Face face, Line position, FamilySymbol symbol)
        {
            FamilyInstance instance = Place(symbol, new LocationCurve(position), null, null, StructuralType.NonStructural);
            instance.HostFace = face?.Reference;
            return instance;
        }

        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            FamilyInstance instance = Place(symbol, new LocationPoint(location), Owner.GetElement(reference), null, StructuralType.NonStructural);
            instance.HostFace = reference;
            instance.HandOrientation = referenceDirection.Normalize();
            return instance;
        }

        public FamilyInstance NewFamilyInstance(Reference reference, Line position, FamilySymbol symbol)
        {
            FamilyInstance instance = Place(symbol, new LocationCurve(position), Owner.GetElement(reference), null, StructuralType.NonStructural);
            instance.HostFace = reference;
            return instance;
        }

        /// <summary>
        /// A union fitting joining two connectors that meet: an instance at their point, turned along the run, of the
        /// duct fitting category for ducts and the pipe fitting category otherwise.
        /// </summary>
        public FamilyInstance NewUnionFitting(Connector connector, Connector connector2)
        {
            if (connector == null || connector2 == null)
                throw new Exceptions.ArgumentNullException(connector == null ? nameof(connector) : nameof(connector2));
            if (connector.Origin.DistanceTo(connector2.Origin) > 1e-6)
                throw new Exceptions.ArgumentException("The connectors do not meet.");

            // Here the fitting gets no family symbol and is not connected to either connector;
            // Revit uses the union type from the routing preferences and connects both connectors
            // to it.
            BuiltInCategory category = connector.Owner is Autodesk.Revit.DB.Mechanical.Duct ? BuiltInCategory.OST_DuctFitting : BuiltInCategory.OST_PipeFitting;
            var fitting = new FamilyInstance(Owner)
            {
                Category = Category.GetCategory(Owner, category),
                Location = new LocationPoint(connector.Origin),
                LevelId = connector.Owner?.LevelId ?? ElementId.InvalidElementId,
            };
            if (connector.Owner?.Location is LocationCurve run && run.Curve is Line line)
                fitting.HandOrientation = line.Direction;
            return fitting;
        }

        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            var groupType = new GroupType(Owner) { Name = "Group " + (Owner.AllElements.OfType<GroupType>().Count() + 1) };
            var group = new Group(Owner) { GroupType = groupType };
            foreach (ElementId id in elementIds)
            {
                Element member = Owner.GetElement(id);
                if (member != null)
                    member.GroupId = group.Id;
            }

            return group;
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) =>
            new Dimension(Owner) { View = view, Curve = line, References = references, OwnerViewId = view.Id, Category = Category.GetCategory(Owner, BuiltInCategory.OST_Dimensions) };

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            Dimension dimension = NewDimension(view, line, references);
            dimension.DimensionType = dimensionType;
            return dimension;
        }

        /// <summary>
        /// Only the HostElementId is looked up, so a room in a linked model gives a tag with no
        /// room; Revit resolves linked rooms through the LinkInstanceId.
        /// </summary>
        public RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId) =>
            new RoomTag(Owner)
            {
                Room = Owner.GetElement(roomId.HostElementId) as Room,
                TagHeadPosition = new XYZ(point.U, point.V, 0),
                Location = new LocationPoint(new XYZ(point.U, point.V, 0)),
                OwnerViewId = viewId,
                Category = Category.GetCategory(Owner, BuiltInCategory.OST_RoomTags),
            };

        private FamilyInstance Place(FamilySymbol symbol, Location location, Element host, Level level, StructuralType structuralType, View view = null)
        {
            // Nothing here checks for an open transaction; Revit throws
            // ModificationOutsideTransactionException when a document is changed outside one.
            if (symbol == null)
                throw new Exceptions.ArgumentNullException(nameof(symbol));
            if (!symbol.IsActive)
                throw new Exceptions.ArgumentException("The symbol is not active.");
            return new FamilyInstance(Owner)
            {
                Symbol = symbol,
                Category = symbol.Category,
                Location = location,
                Host = host,
                LevelId = level?.Id ?? host?.LevelId ?? ElementId.InvalidElementId,
                StructuralType = structuralType,
                OwnerViewId = view?.Id ?? ElementId.InvalidElementId,
                OwnerOf = host?.Id ?? ElementId.InvalidElementId,
            };
        }
    }
}
