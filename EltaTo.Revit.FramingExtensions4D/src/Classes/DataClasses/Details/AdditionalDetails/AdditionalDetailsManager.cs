/*
 * Holds the element identifier strings of additional details and resolves them to family instances
 * in a Revit document. AdditionalDetails is the one list read by GetAllBeams; when it is empty,
 * its getter fills it from the six InserterDetails lists. The ShouldSerialize methods keep those
 * six lists out of any serializer that honours the ShouldSerialize naming pattern, so only the
 * merged list and Settings are written out.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class AdditionalDetailsManager
    {
        /// <summary>
        /// Backing list for AdditionalDetails; once it holds any entry, the InserterDetails lists
        /// are no longer read.
        /// </summary>
        private List<string> _additionalDetails = new List<string>();

        public AdditionalDetailsManager()
        {
        }

        public AdditionalDetailsManager(AdditionalDetails settings)
        {
            Settings = settings;
        }

        public AdditionalDetails Settings { get; set; }

        /// <summary>
        /// Returning false tells serializers using the ShouldSerialize pattern to skip
        /// InserterDetails; EditorBrowsable Never hides the method from IntelliSense. The next five
        /// methods do the same for InserterDetails1 to InserterDetails5.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails1()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails2()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails3()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails4()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInserterDetails5()
        {
            return false;
        }

        /// <summary>
        /// The merge runs only while the backing list is empty. For example, InserterDetails =
        /// ["a"] and InserterDetails3 = ["b", "c"] give ["a", "b", "c"] on the first read, and
        /// later changes to those lists are not picked up.
        /// </summary>
        public List<string> AdditionalDetails
        {
            get
            {
                if (!_additionalDetails.Any())
                {
                    if (InserterDetails.Any() || InserterDetails1.Any() || InserterDetails2.Any() || InserterDetails3.Any() || InserterDetails4.Any() || InserterDetails5.Any())
                    {
                        _additionalDetails.AddRange(this.InserterDetails);
                        _additionalDetails.AddRange(this.InserterDetails1);
                        _additionalDetails.AddRange(this.InserterDetails2);
                        _additionalDetails.AddRange(this.InserterDetails3);
                        _additionalDetails.AddRange(this.InserterDetails4);
                        _additionalDetails.AddRange(this.InserterDetails5);
                    }
                }
                return _additionalDetails;
            }
            set { _additionalDetails = value; }
        }

        /// <summary>
        /// One of the six source lists merged, in numeric order, into AdditionalDetails.
        /// </summary>
        public List<string> InserterDetails { get; set; } = new List<string>();


        public List<string> InserterDetails1 { get; set; } = new List<string>();


        public List<string> InserterDetails2 { get; set; } = new List<string>();


        public List<string> InserterDetails3 { get; set; } = new List<string>();


        public List<string> InserterDetails4 { get; set; } = new List<string>();


        public List<string> InserterDetails5 { get; set; } = new List<string>();

        /// <summary>
        /// Looks up each identifier with CollectorUtils.GetElement; results that are not family
        /// instances become null through the as cast and are removed. If a lookup throws, the
        /// instances found so far are still returned.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var allElements = new List<FamilyInstance>();
            try
            {
                foreach (var webId in this.AdditionalDetails)
                {
                    allElements.Add(CollectorUtils.GetElement(doc, webId) as FamilyInstance);
                }
            }
            catch
            {
                //die gracefully
            }

            allElements.RemoveAll(x => x == null);
            return allElements;
        }
    }
}
