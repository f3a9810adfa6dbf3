namespace EltaTo.BimCore.Enumerations
{
    
    #region "DisplayGroupType"
    /// <summary>
    /// Not in practical use at the moment, but can be helpful in the future
    /// Represents parameter usage in displaying (in Controls, for example)
    /// </summary>
    public enum DisplayGroupType
    {
       None
      ,Grouping
      ,Column
    }
   #endregion
}
