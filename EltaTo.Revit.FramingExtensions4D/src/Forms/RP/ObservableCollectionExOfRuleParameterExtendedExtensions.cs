/*
 * Extension methods that find, read and change RuleParameterExtended items by name inside a
 * possibly nested parameter tree. The lookups walk each list in order and descend into
 * RuleParameterGroup children and both columns of a RuleParametersTwoColumnsGroup, and
 * FindParameter also descends into a ValueObject that is itself a parameter collection. The single
 * setters and the Update readers all go through FindParameter, so they act on the first
 * depth-first match and do nothing, or return the caller's default, when the name is absent. The
 * prefix and substring searches collect every match instead of stopping at the first.
 */
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
    public static class ObservableCollectionExOfRuleParameterExtendedExtensions
    {
        /// <summary>
        /// Like the three setters below, this changes only the first depth-first match and ignores
        /// an unknown name without error.
        /// </summary>
        public static void SetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters,string name, string valueString)
        {
            RuleParameterExtended? p = FindParameter(parameters, name);

            if (p != null)
            {
                p.ValueString = valueString;
            }
        }

        public static void SetReadOnlyForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool readOnly)
        {
            RuleParameterExtended? p = FindParameter(parameters, name);

            if (p != null)
            {
                p.ReadOnly = readOnly;
            }
        }

        public static void SetVisibilityForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        { 
            RuleParameterExtended? p = FindParameter(parameters, name);

            if (p != null)
            {
                p.IsVisible = isVisible;
            }
        }
        public static void SetCaptionForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string caption)
        {
            RuleParameterExtended? p = FindParameter(parameters, name);

            if (p != null)
            {
                p.Caption = caption;
            }
        }
        /// <summary>
        /// Установить видимость для всех элементов,у которых имя начинается с фильтра
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <param name="isVisible"></param>
        public static void SetVisibilityForParametersStartingWith(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            // Unlike the single setters, every match changes, including a group whose own name
            // matches and the matching children under it.
            FindParameterStartingWith(parameters, name).ForEach(rp =>
            {
                rp.IsVisible = isVisible;
            });
        }
        /// <summary>
        /// Установить видимость для всех элементов,у которых имя содержит с фильтр
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <param name="isVisible"></param>
        public static void SetVisibilityForParametersContaining(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            // string.Contains(string) compares ordinally and is case-sensitive, so a filter of
            // "Width" does not match an item named "width".
            FindParameterContaining(parameters, name).ForEach(rp =>
            {
                rp.IsVisible = isVisible;
            });
        }

        public static string GetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string? name)
        {
            RuleParameterExtended? p = FindParameter(parameters, name);

            if (p != null)
            {
                // The null-forgiving operator only silences the compiler: a null ValueString is
                // still returned as null, while a missing parameter gives an empty string.
                return p.ValueString!;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the first item, searched depth-first in list order, whose Name equals name
        /// exactly; a parent is tested before its children, and column one before column two.
        /// </summary>
        public static RuleParameterExtended? FindParameter(this ObservableCollectionEx<RuleParameterExtended>? parameters, string? name)
        {
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        // The whitespace check means a null, empty or blank name never matches,
                        // even against an item whose Name is the same blank value.
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name == name)
                        {
                            return parameters[i];
                        }

                        if(parameters[i] is RuleParameterGroup rpg)
                        {
                            // A match found in a nested list returns at once, while a null result
                            // lets the scan go on to the next kind of container and then to the
                            // next sibling.
                            RuleParameterExtended? copy = FindParameter(rpg.GroupParameters, name);

                            if (copy != null) { return copy; }
                        }

                        if (parameters[i] is RuleParametersTwoColumnsGroup copg)
                        {
                            // The null-conditional access passes null for a missing column, and
                            // the parameters != null check at the top turns that into a null
                            // result.
                            RuleParameterExtended? copy = FindParameter(copg.ColumnOne?.GroupParameters, name);

                            if (copy != null) { return copy; }

                            copy = FindParameter(copg.ColumnTwo?.GroupParameters, name);

                            if (copy != null) { return copy; }
                        }

                        // Only here is a ValueObject holding a parameter collection followed; the
                        // prefix and substring searches, and the top-level scan in
                        // GetIndexOfParameter, skip that case.
                        if (parameters[i].ValueObject is ObservableCollectionEx<RuleParameterExtended> valueObject)
                        {
                            RuleParameterExtended? copy = FindParameter(valueObject, name);

                            if (copy != null) { return copy; }
                        }


                    }
                }
            }
            
            return null;
        }
        /// <summary>
        /// Returns the top-level index of the item that is, or contains, the named parameter, or -1
        /// if there is none. Example: if item 2 is a group whose child has that name, the result is
        /// 2.
        /// </summary>
        public static int GetIndexOfParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string? name)
        {
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name == name)
                        {
                            return i;
                        }

                        RuleParameterExtended? copy;

                        // Nested lists are searched with FindParameter, so group children are
                        // followed through their ValueObject collections even though the top-level
                        // item's own ValueObject is not.
                        if (parameters[i] is RuleParameterGroup rpg)
                        {
                            copy = FindParameter(rpg.GroupParameters, name);

                            if (copy != null) { return i; }
                        }

                        if (parameters[i] is RuleParametersTwoColumnsGroup copg)
                        {
                            copy = FindParameter(copg.ColumnOne?.GroupParameters, name);

                            if (copy != null) { return i; }

                            copy = FindParameter(copg.ColumnTwo?.GroupParameters, name);

                            if (copy != null) { return i; }
                        }


                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Collects every item whose Name starts with the prefix, at all nesting levels except
        /// ValueObject collections; it returns an empty list, never null, when nothing matches or
        /// parameters is null.
        /// </summary>
        public static List<RuleParameterExtended> FindParameterStartingWith(this ObservableCollectionEx<RuleParameterExtended>? parameters, string name)
        {
            List<RuleParameterExtended> result = new List<RuleParameterExtended>();

            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        // string.StartsWith(string) compares using the current culture and is
                        // case-sensitive.
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name.StartsWith(name))
                        {
                            // A matching group is added itself, and its matching children are
                            // still added after it, so both can appear in the result.
                            result.Add(parameters[i]);
                        }

                        if (parameters[i] is RuleParameterGroup rpg)
                        {
                            List<RuleParameterExtended>? copy = FindParameterStartingWith(rpg.GroupParameters, name);

                            // The recursive call always returns a list, so this null check never
                            // skips an add.
                            if (copy != null) { result.AddRange(copy); }
                        }

                        if (parameters[i] is RuleParametersTwoColumnsGroup copg)
                        {
                            List<RuleParameterExtended>? copy = FindParameterStartingWith(copg.ColumnOne?.GroupParameters, name);

                            if (copy != null) { result.AddRange(copy); }

                            copy = FindParameterStartingWith(copg.ColumnTwo?.GroupParameters, name);

                            if (copy != null) { result.AddRange(copy); }
                        }


                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Найти первы параметр по имени, которое начинается с фильтра
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static RuleParameterExtended? FindParameterStartingWithFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // Builds the full match list and takes its first element, so the result is the first
            // match in depth-first order, with the parent before its children.
            List<RuleParameterExtended> list = FindParameterStartingWith(parameters, name);

            if(list.Any()) 
            {
                return list.First();
            }
           
            return null;
        }
        /// <summary>
        /// Найти первы параметр по имени, которое содержит с фильтром
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static RuleParameterExtended? FindParameterContainingFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // FirstOrDefault gives null for an empty list, the same outcome as the explicit Any
            // check in FindParameterStartingWithFirst.
            List<RuleParameterExtended> list = FindParameterContaining(parameters, name);

            return list.FirstOrDefault();          
        }
        /// <summary>
        /// Найти список
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static List<RuleParameterExtended> FindParameterContaining(this ObservableCollectionEx<RuleParameterExtended>? parameters, string name)
        {
            // Mirrors FindParameterStartingWith step by step and differs only in using Contains
            // for the name test.
            List<RuleParameterExtended> result = new ();

            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name.Contains(name))
                        {
                            result.Add(parameters[i]);
                        }

                        if (parameters[i] is RuleParameterGroup rpg)
                        {
                            List<RuleParameterExtended>? copy = FindParameterContaining(rpg.GroupParameters, name);

                            if (copy != null) { result.AddRange(copy); }
                        }

                        if (parameters[i] is RuleParametersTwoColumnsGroup copg)
                        {
                            List<RuleParameterExtended>? copy = FindParameterContaining(copg.ColumnOne?.GroupParameters, name);

                            if (copy != null) { result.AddRange(copy); }

                            copy = FindParameterContaining(copg.ColumnTwo?.GroupParameters, name);

                            if (copy != null) { result.AddRange(copy); }
                        }


                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Reads a flag through GetValueBoolean on the first match; a null collection or an unknown
        /// name returns defaulValue.
        /// </summary>
        public static bool UpdateBoolean(this ObservableCollectionEx<RuleParameterExtended>? parameters, string name, bool defaulValue)
        {
            RuleParameterExtended? p = parameters != null ? parameters.FindParameter(name) : null;

            if (p != null)
            { 
                return p.GetValueBoolean();
            }

            return defaulValue;
        }

        public static int UpdateInt(this ObservableCollectionEx<RuleParameterExtended>? parameters, string name, int defaultValue)
        {
            RuleParameterExtended? p = parameters != null ? parameters.FindParameter(name) : null;

            if (p != null)
            { 
                // The default is also handed to GetValueInteger, so it reaches both the
                // missing-parameter path and that call.
                return p.GetValueInteger(defaultValue);
            }

            return defaultValue;
        }

        public static double UpdateDoubleLength(this ObservableCollectionEx<RuleParameterExtended>? parameters, string name, Document? doc, double defaultValue)
        {
            RuleParameterExtended? p = parameters != null ? parameters.FindParameter(name) : null;

            if (p != null)
            { 
                // doc is passed with the null-forgiving operator, so a null document reaches the
                // conversion call unchanged; only a missing parameter bypasses that call.
                return p.GetLenghtValueDoubleFromDoubleOfFractional(doc!, defaultValue);
            }

            return defaultValue;
        }
        public static double UpdateDoubleAngle(this ObservableCollectionEx<RuleParameterExtended>? parameters, string name, Document? doc, double defaultValue)
        {
            RuleParameterExtended? p = parameters != null ? parameters.FindParameter(name) : null;

            if (p != null)
            {
                // Uses the same lookup and fallback as UpdateDoubleLength, but reads the value
                // through the angle conversion instead of the length one.
                return p.GetAngleValueDoubleFromDoubleOfFractional(doc!, defaultValue);
            }

            return defaultValue;
        }

        public static T UpdateEnum<T>(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, T defaulValue) where T : struct
        {
            // A non-enum T skips the lookup and returns defaulValue, because the struct constraint
            // alone also admits types such as int.
            if (typeof(T).IsEnum)
            {
                RuleParameterExtended? p = parameters.FindParameter(name);

                if (p != null)
                {
                    try
                    { 
                        // Enum.Parse is case-sensitive here, and a string that names no member, or
                        // a null or empty string, throws and is caught, so the default is
                        // returned. Example: a value of "Left" for an enum with a member Left
                        // returns that member.
                        return (T)Enum.Parse(typeof(T), p.GetValueString()!);
                    }
                    catch { }
                  
                }
            }

            return defaulValue;
        }

        /// <summary>
        /// Returns ValueString of the first match as is, so an existing parameter with a null value
        /// yields null rather than defaultValue.
        /// </summary>
        public static string UpdateText(this ObservableCollectionEx<RuleParameterExtended>? parameters, string name, string defaultValue)
        {
            RuleParameterExtended? p = (parameters != null) ? parameters.FindParameter(name) : null;

            if (p != null)
            {
                return p.ValueString!;
            }
              
            return defaultValue;
        }
    }
}
