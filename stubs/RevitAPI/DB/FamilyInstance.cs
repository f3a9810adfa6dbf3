// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilyInstance.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        public FamilyInstance(Document document)
            : base(document)
        {
        }

        /// <summary>The element the instance is hosted by; set when it is placed.</summary>
        public Element Host { get; set; }

        /// <summary>The family instance this one is nested in.</summary>
        public Element SuperComponent { get; set; }

        public XYZ FacingOrientation { get; set; } = XYZ.BasisY;

        public XYZ HandOrientation { get; set; } = XYZ.BasisX;

        /// <summary>Ids of the instances nested in this one (whose SuperComponent is this).</summary>
        public ICollection<ElementId> GetSubComponentIds()
        {
            var ids = new List<ElementId>();
            if (Document == null)
                return ids;
            foreach (Element e in Document.Elements)
            {
                if (e is FamilyInstance fi && fi.SuperComponent != null && fi.SuperComponent.Id == Id)
                    ids.Add(e.Id);
            }
            return ids;
        }
    }
}
