using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>
    /// Comparer to compare DefaultWorkShopmanager converter and avoid updatin if setup es exactly the same
    /// </summary>
    class DefaultWorkShopManagerEqualityComparer : EqualityComparer<DefaultWorkShopmanager>
    {
        /// <summary>
        /// Avoid updating if config name is the same
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public override bool Equals(DefaultWorkShopmanager x, DefaultWorkShopmanager y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            if (x.ConfigurationName != y.ConfigurationName)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode(DefaultWorkShopmanager workShopmanager)
        {
            // This throws if the manager or its ConfigurationName is null, so Distinct requires
            // non-null names.
            return workShopmanager.ConfigurationName.GetHashCode();
        }
    }
}
