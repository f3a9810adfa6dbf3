/*
 * Extension and helper methods that push one setting onto every item of a custom connection's
 * definition: the depth-by-core flag, a replacement type, a type UID, or whether the
 * type-and-depth controls are enabled. Each method walks block.Definition.Items with ForEachExt
 * and returns quietly when the block, its definition or its item list is null. On each item, the
 * item's own TypeDefinition and its JoinItemDefinition's TypeDefinition are handled separately,
 * each only when present. OverrideDepthByCore and the string overload of OverrideType catch and
 * drop exceptions, while the SerializedTypeByDepth overload and SetReadOnlyForOverriden let them
 * reach the caller.
 */
using System;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    public static class TypesOverrideUtils
    {
        private static void SetTypeForCustomConnection(
            ObservableCollectionEx<RuleParameterExtended> ruleParameters,
            string name,
            RuleParameterExtended rpSource,
            bool? setReadOnly = null)
        {
            try
            {
                if (name.Contains("ruleBeamType") || name.Contains("ruleDepthByCore"))
                {
                    var customJoinRuleParameters = ruleParameters.FindParameterStartingWith("customJoinRuleParameter");
                    foreach (var rp in customJoinRuleParameters)
                    {
                        var value = rp?.ValueObject;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets IsDepthDefinedByExternalSources on whichever type definitions exist, and sets
        /// DepthByLayer on the item's JoinItemDefinition to the same value, so depth by core and
        /// depth by layer stay in step. An exception ends the walk and is swallowed, and items
        /// already visited stay changed.
        /// </summary>
        public static void OverrideDepthByCore(this CustomConnectionBase block, bool depthByCore)
        {
            try
            {
                // The null-conditional operator lets a null block take the same early return as a
                // missing definition.
                var definition = block?.Definition;
                if (definition == null)
                {
                    return;
                }

                var items = definition.Items;
                if (items == null)
                {
                    return;
                }

                items.ForEachExt(item =>
                {
                    if (item?.TypeDefinition != null)
                    {
                        item.TypeDefinition.IsDepthDefinedByExternalSources = depthByCore;
                        item.JoinItemDefinition.DepthByLayer = depthByCore;
                    }

                    // Checked separately from the item's own TypeDefinition, so an item that holds
                    // both gets both set; in that case DepthByLayer is assigned twice with the
                    // same value.
                    if (item?.JoinItemDefinition?.TypeDefinition != null)
                    {
                        item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = depthByCore;
                        item.JoinItemDefinition.DepthByLayer = depthByCore;
                    }
                });
            }
            catch
            {

            }
        }
        /// <summary>
        /// Replaces type definitions with the given type only where a definition is already
        /// present, and items without one are left without one. For example, an item whose only
        /// type definition sits on its JoinItemDefinition gets just that one replaced.
        /// </summary>
        public static void OverrideType(this CustomConnectionBase block, SerializedTypeByDepth type)
        {
            if (block != null)
            {
                var definition = block.Definition;

                if (definition == null)
                {
                    return;
                }

                var items = definition.Items;
                if (items == null)
                {
                    return;
                }

                items.ForEachExt(item =>
                {
                    if (item?.TypeDefinition != null)
                    {
                        item.TypeDefinition = type;
                    }
                    if (item?.JoinItemDefinition?.TypeDefinition != null)
                    {
                        item.JoinItemDefinition.TypeDefinition = type;
                    }
                });
            }
        }


        /// <summary>
        /// Unlike the overload above, this keeps the existing definition objects and rewrites only
        /// their TypeUID. It is not an extension method, so it is called as
        /// TypesOverrideUtils.OverrideType(block, uid).
        /// </summary>
        public static void OverrideType(CustomConnectionBase block, string typeUid)
        {
            try
            {
                if (block != null)
                {
                    var definition = block.Definition;

                    if (definition == null)
                    {
                        return;
                    }

                    var items = definition.Items;
                    if (items == null)
                    {
                        return;
                    }

                    items.ForEachExt(item =>
                    {
                        if (item?.TypeDefinition != null)
                        {
                            item.TypeDefinition.TypeUID = typeUid;
                        }

                        if (item?.JoinItemDefinition?.TypeDefinition != null)
                        {
                            item.JoinItemDefinition.TypeDefinition.TypeUID = typeUid;
                        }
                    });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enables or disables the type-and-depth-by-core option on each item's JoinItemDefinition,
        /// inverted from readOnly: passing true sets IsTypeAndDepthByCoreEnabled to false. Items
        /// without a JoinItemDefinition are skipped.
        /// </summary>
        public static void SetReadOnlyForOverriden(CustomConnectionBase block, bool readOnly)
        {
            if (block != null)
            {
                var definition = block.Definition;

                if (definition == null)
                {
                    return;
                }

                var items = definition.Items;
                if (items == null)
                {
                    return;
                }

                items.ForEachExt(item =>
                {
                    if (item?.JoinItemDefinition != null)
                    {
                        item.JoinItemDefinition.IsTypeAndDepthByCoreEnabled = !readOnly;
                    }
                });
            }
        }
    }
}
