namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    /// <summary>
    /// The group of a tagging rule that is bound to no single category (its GroupId): face based
    /// details, point based details hosted or not hosted on other elements, columns, line based
    /// elements and the face based utility details.
    /// </summary>
    public enum ViewRuleGroupId
    {
        PointBasedFaceBasedElements = 1,
        PointBasedHostedElements = 2,
        PointBasedNonHostedElements = 3,
        Columns = 4,
        LineBasedElements = 6,
        PointBasedFaceBasedUtilitiesElements = 7
    }
}
