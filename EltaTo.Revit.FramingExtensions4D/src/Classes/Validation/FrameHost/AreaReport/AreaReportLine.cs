/*
 * Holds one row of the wall opening-area report: gross area, area with openings, openings area and
 * a percentage derived from them, plus a UI selection flag. Setting Element also sets ElementId
 * from the element's id. ElementName and Percentage are computed each time they are read, and
 * their setters discard the value. Only IsSelectedInUI raises change notifications, through
 * BindableBase.SetProperty.
 */
using EltaTo.ElementUtils;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using CsvHelper.Configuration.Attributes;
using System;
using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport
{
    public class AreaReportLine : BindableBase
    {
        private bool _isSelectedInUi;
        private Element _element;

        public AreaReportLine()
        {
            
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Ignore]
        public Element Element
        {
            get => _element;
            set
            {
                _element = value;
                if (_element != null)
                {
                    ElementName = ParameterUtilsAc.GetMark(_element);
                    ElementId = _element.Id.ToString();
                }
            }
        }

        public string ElementName
        {
            get
            {
                // The name is worked out from the current element on every read, not from a stored
                // value.
                var mark = ParameterUtilsAc.GetMark(Element);
                if (!string.IsNullOrWhiteSpace(mark))
                {
                    return mark;
                }
                // A blank mark falls back to the element id as text. When Element is null this
                // returns null.
                return Element?.Id.ToString();
            }
            set
            {

            }
        }

        public string ElementId { get; set; }
        public string HostFunction { get; set; }
        public double GrossArea { get; set; }
        public double AreaWithOpenings { get; set; }
        public double OpeningsArea { get; set; }

        public double Percentage
        {
            // The helper result is multiplied by 100 and rounded to three decimals. For example, a
            // helper result of 0.123456 gives 12.346.
            get => Math.Round(DoubleUtilities.GetAsPercentage(OpeningsArea, GrossArea) * 100, 3);
            set { }
        }

        /// <summary>
        /// This property is excluded from CsvHelper's attribute-driven mapping.
        /// </summary>
        [Ignore]
        public bool IsSelectedInUI { get => _isSelectedInUi; set => SetProperty(ref _isSelectedInUi, value); }

    }
}
