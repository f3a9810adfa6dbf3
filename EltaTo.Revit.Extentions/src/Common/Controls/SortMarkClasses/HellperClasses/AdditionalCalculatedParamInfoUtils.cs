/*
 * Builds three placeholder ParamInfo entries, each keyed by a fixed GUID string, and lets callers
 * recognize those entries later by comparing a uid string against the same GUIDs. Two entries
 * carry localized captions, and the third describes a read-only integer sort mark number.
 */
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;

public static class AdditionalCalculatedParamInfoUtils
{
    #region Variables

    /// <summary>
    /// The checks below use case-sensitive string equality, so a lowercase form of the same GUID
    /// does not match.
    /// </summary>
    public static string ByConfigParamGuid = "6D0E0173-3C21-4896-B996-9FB0F8EF743B";
    public static string CreateSharedParamGuid = "9F2B2CB6-2F4E-4915-B0DB-F47B31083911";
    public static string CalculatedSortMarkParamGuid = "954C61B0-1066-4FE2-89EE-4832D32C8857";

    #endregion Variables

    #region Construction methods

    public static ParamInfo ConstructByConfigurationParamInfo()
        => new(ByConfigParamGuid,
            TranslationUtilities.GetText("globalCaptionParameterByConfiguration",
                "<Select Predefined Configuration with Parameter>"));

    public static ParamInfo ConstructCreateSharedParamParamInfo()
        => new(CreateSharedParamGuid,
            TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem",
                "<Create New Shared Parameter>"));

    /// <summary>
    /// Unlike the two methods above, it uses an object initializer so it can also set the source,
    /// the integer storage type and the read-only flag.
    /// </summary>
    public static ParamInfo ConstructSortMarkNumberParameterData()
        => new ParamInfo
        {
            Uid = CalculatedSortMarkParamGuid,
            Name = TranslationUtilities.GetText("globalCaptionSortMarkNumber", "Sort Mark Number"),
            Source = ParameterSource.CalculatedInstanceShared,
            ParamStorageType = StorageType.Integer,
            IsReadOnly = true
        };

    #endregion Construction methods

    #region Checking methods

    /// <summary>
    /// A null uid simply returns false, because string == accepts null on either side.
    /// </summary>
    public static bool IsByConfigParam(this string uid) => uid == ByConfigParamGuid;

    public static bool IsCreateSharedParamGuid(this string uid) => uid == CreateSharedParamGuid;

    public static bool IsCalculatedSortMarkParamGuid(this string uid) => uid == CalculatedSortMarkParamGuid;

    #endregion Checking methods
}
