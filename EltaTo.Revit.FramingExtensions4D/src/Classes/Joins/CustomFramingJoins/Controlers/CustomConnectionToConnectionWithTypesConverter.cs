/*
 * Builds CustomConnectionBaseBase instances whose join items are paired with types, starting
 * either from a join configuration or from another connection, and converts a connection back into
 * a CustomJoinVm. Both forward conversions copy the name, the GUID and a new identity, then pair
 * each join item with a type. If any item lacks a type, every item's type is refilled from a
 * lookup connection: unrotated items take the first typed unrotated item's type, and Rotate90
 * items take the first typed rotated one. Each of the two falls back to the other, and to an empty
 * type when both are missing. The connection-to-connection overload can also seed that empty type
 * from a combo box list and gives each item its own combo box. The reverse conversion refreshes
 * each item's type against the static document before attaching it to the join item definition.
 */
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using System.Linq;
using static AcGeometryPoints.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class CustomConnectionToConnectionWithTypesConverter
    {
        /// <summary>
        /// Convenience overload that converts into a freshly created connection.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomJoinVm from, CustomConnectionBaseBase lookupTypesFrom)
        {
            CustomConnectionBaseBase to = new CustomConnectionBaseBase();

            return ConvertToWithTypes(from, to, lookupTypesFrom);
        }

        public static CustomConnectionBaseBase ConvertToWithTypes(CustomJoinVm from, CustomConnectionBaseBase to, CustomConnectionBaseBase lookupTypesFrom)
        {
            // If either the source or the target is null, nothing is copied and the target is
            // returned unchanged, possibly null.
            if (from != null && to != null)
            {
                to.ConfigurationName = from.ConfigurationName;
                to.GUID = from.GUID;

                to.Identity = new CustomJoinTypeIdentity(from.Identity);

                if (lookupTypesFrom != null)
                {
                    // Without a lookup connection, the target keeps whatever LinkWithConfiguration
                    // value it already had.
                    to.LinkWithConfiguration = lookupTypesFrom.LinkWithConfiguration;
                }

                var newItems = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<CustomJoinItemWithType>();

                bool isSimplificationIsNeeded = false;

                foreach (var itemInJoin in from.Items)
                {
                    // Each configuration item is passed through ObjectCopier.CloneXML, and only
                    // the returned object is stored and modified below.
                    var newItemInJoin = ObjectCopier.CloneXML(itemInJoin);

                    if (newItemInJoin.TypeDefinition != null)
                    {
                        // The item's DepthByLayer value is mirrored onto its type as
                        // IsDepthDefinedByExternalSources.
                        newItemInJoin.TypeDefinition.IsDepthDefinedByExternalSources = newItemInJoin.DepthByLayer;

                        newItems.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = newItemInJoin,
                            TypeDefinition = newItemInJoin.TypeDefinition,
                        });
                    }
                    else
                    {
                        // An item with no type gets an empty placeholder type and marks the whole
                        // set for refilling from the lookup connection.
                        newItems.Add(new CustomJoinItemWithType()
                        {
                           JoinItemDefinition = newItemInJoin,
                            TypeDefinition = new SerializedTypeByDepth(),
                        });
                        isSimplificationIsNeeded = true;
                    }
                }

                // Without a lookup connection, the empty placeholder types stay as they are.
                if (lookupTypesFrom != null && isSimplificationIsNeeded)
                {
                    // The horizontal source is the first lookup item that is not Rotate90 and has
                    // a type; the vertical source below is the first Rotate90 item with a type.
                    SerializedTypeByDepth fromTypeByDepthHorizontal = lookupTypesFrom.Items.
                    Where(x => !x.JoinItemDefinition.Rotate90 && x.TypeDefinition != null).Select(x => x.TypeDefinition).FirstOrDefault();

                    SerializedTypeByDepth fromTypeByDepthVertical = lookupTypesFrom.Items.
                        Where(x => x.JoinItemDefinition.Rotate90 && x.TypeDefinition != null).Select(x => x.TypeDefinition).FirstOrDefault();

                    // Example: if the lookup holds only typed unrotated items, the vertical type
                    // is built from the horizontal one; if it holds no typed items at all, both
                    // end up as new empty types.
                    if(fromTypeByDepthVertical == null)
                    {
                        if(fromTypeByDepthHorizontal != null)
                        {
                            fromTypeByDepthVertical = new SerializedTypeByDepth(fromTypeByDepthHorizontal);
                        }
                        else
                        {
                            fromTypeByDepthVertical = new SerializedTypeByDepth();
                        }

                    }

                    // At this point the vertical type is never null, so the horizontal type can
                    // always be built from it.
                    if(fromTypeByDepthHorizontal == null)
                    {
                        fromTypeByDepthHorizontal = new SerializedTypeByDepth(fromTypeByDepthVertical);
                    }

                    // Every item is retyped here, including items that already had a type. Each
                    // assignment is a separate new instance, so no two items share one type
                    // object.
                    foreach (CustomJoinItemWithType item in newItems)
                    {
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthVertical);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthVertical);
                        }
                        else
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthHorizontal);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthHorizontal);
                        }
                    }
                }

                to.Items = newItems;
            }

            return to;
        }


        /// <summary>
        /// Connection-to-connection variant. customConnectionBase supplies the combo box item list
        /// and must be non-null whenever the loop at the end runs.
        /// </summary>
        public static CustomConnectionBaseBase ConvertToWithTypes(CustomConnectionBaseBase from, CustomConnectionBaseBase lookupTypesFrom, CustomConnectionBase customConnectionBase)
        {
            CustomConnectionBaseBase result = new CustomConnectionBaseBase();

            // A null source yields a new, empty connection.
            if(from != null)
            {
                result.ConfigurationName = from.ConfigurationName;
                result.GUID = from.GUID;
                if (lookupTypesFrom != null)
                {
                    result.LinkWithConfiguration = lookupTypesFrom.LinkWithConfiguration;
                }

                result.Items = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<CustomJoinItemWithType>();
                result.Identity = new CustomJoinTypeIdentity(from.Identity);

                bool isSimplificationIsNeeded = false;

                foreach (var itemInJoin in from.Items)
                {
                    if (itemInJoin.JoinItemDefinition.TypeDefinition != null)
                    {
                        // Sets the flag on JoinItemDefinition.TypeDefinition, the type tested
                        // above, and the pair is then built from the
                        // definition's type.
                        itemInJoin.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = itemInJoin.JoinItemDefinition.DepthByLayer;

                        // The result reuses the source's JoinItemDefinition object, so the type
                        // assignments below also change the source connection's definitions.
                        result.Items.Add(new CustomJoinItemWithType()
                        {
                            JoinItemDefinition = itemInJoin.JoinItemDefinition,
                            TypeDefinition = itemInJoin.JoinItemDefinition.TypeDefinition,
                        });
                    }
                    else
                    {
                        // An item whose definition has no type is carried over through the
                        // CustomJoinItemWithType copy constructor and triggers the refill from the
                        // lookup connection.
                        result.Items.Add(new CustomJoinItemWithType(itemInJoin));
                        isSimplificationIsNeeded = true;
                    }
                }

                if (lookupTypesFrom != null && isSimplificationIsNeeded)
                {
                    SerializedTypeByDepth fromTypeByDepthHorizontal = lookupTypesFrom.Items.
                    Where(x => !x.JoinItemDefinition.Rotate90 && x.TypeDefinition != null).Select(x => x.TypeDefinition).FirstOrDefault();

                    SerializedTypeByDepth fromTypeByDepthVertical = lookupTypesFrom.Items.
                        Where(x => x.JoinItemDefinition.Rotate90 && x.TypeDefinition != null).Select(x => x.TypeDefinition).FirstOrDefault();

                    if (fromTypeByDepthVertical == null)
                    {
                        if (fromTypeByDepthHorizontal != null)
                        {
                            fromTypeByDepthVertical = new SerializedTypeByDepth(fromTypeByDepthHorizontal);
                        }
                        else
                        {
                            fromTypeByDepthVertical = new SerializedTypeByDepth();

                            // When the lookup connection has no typed items, the empty type is
                            // seeded with the first non-null TypeUID from the combo box list, if
                            // there is one.
                            var selectedItem = customConnectionBase.ComboBoxRevitVMDataContext.Items.FirstOrDefault(x => x.TypeUID != null);

                            if(selectedItem != null)
                            {
                                fromTypeByDepthVertical.TypeUID = selectedItem.TypeUID;
                            }

                        }
                    }

                    if (fromTypeByDepthHorizontal == null)
                    {
                        fromTypeByDepthHorizontal = new SerializedTypeByDepth(fromTypeByDepthVertical);
                    }

                    foreach (CustomJoinItemWithType item in result.Items)
                    {
                        if (item.JoinItemDefinition.Rotate90)
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthVertical);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthVertical);
                        }
                        else
                        {
                            item.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthHorizontal);
                            item.JoinItemDefinition.TypeDefinition = new SerializedTypeByDepth(fromTypeByDepthHorizontal);
                        }
                    }
                }

                foreach(CustomJoinItemWithType item in result.Items)
                {
                    // Each item gets its own ComboBoxRevitVM, built from the shared item list and
                    // the item's current TypeUID.
                    item.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(customConnectionBase.ComboBoxRevitVMDataContext.Items, item.TypeDefinition.TypeUID);
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse conversion from a connection to a configuration view model; a null source yields
        /// a new, empty CustomJoinVm.
        /// </summary>
        public static CustomJoinVm ConvertToTypeConfiguration(CustomConnectionBaseBase from)
        {
            CustomJoinVm result = new CustomJoinVm();

            if (from != null)
            {
                result.ConfigurationName = from.ConfigurationName;
                result.GUID = from.GUID;

                result.Items = new Wpf.Extensions.ObservableCollections.ObservableCollectionEx<ItemInJoinVm>();

                foreach (CustomJoinItemWithType itemInJoin in from.Items)
                {
                    // set up here ItemInJoinVM.TypeDefinition

                    itemInJoin.TypeDefinition.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic, false, false);

                    // The result's items are the connection's own JoinItemDefinition objects, so
                    // this assignment also changes the source connection's definitions.
                    itemInJoin.JoinItemDefinition.TypeDefinition = itemInJoin.TypeDefinition;

                    result.Items.Add(itemInJoin.JoinItemDefinition);
                }

                // The identity is a new CustomJoinTypeIdentity built from the source's identity,
                // not the same object.
                result.Identity = new CustomJoinTypeIdentity(from.Identity);
            }

            return result;
        }

    }
}
