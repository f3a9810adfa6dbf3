/*
 * Wraps another insertion validator and skips it for rules that match a predicate. When the
 * predicate returns true for the rule, every insert info passes unchanged. Otherwise the wrapped
 * validator filters them.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using EltaTo.Revit.InsertExtensions.Model.Interfaces;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Insertion.Validators
{
    public class IgnoreByRuleValidator : IInsertionValidator
    {
        IInsertionValidator _validator;
        Func<SDRule, bool> _ignoreRule;
        /// <summary>
        /// Both arguments are required, and a null argument throws ArgumentNullException.
        /// </summary>
        public IgnoreByRuleValidator(IInsertionValidator validator, Func<SDRule, bool> ignoreRule)
        {
            if(validator == null)
            {
                throw new ArgumentNullException(nameof(validator));
            }
            if ( ignoreRule == null)
            {
                throw new ArgumentNullException(nameof(ignoreRule));
            }
            this._ignoreRule = ignoreRule;
            _validator = validator;
        }

        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection, IEnumerable<InsertInfo> insertInfos)
        {
            // The predicate is evaluated once on each call, so a rule can be skipped on one call
            // and validated on the next.
            if(_ignoreRule(rule))
            {
                return insertInfos;
            }
            return _validator.GetValidInsertions(host, rule, faceSearchingDirection,insertInfos);
        }
    }
}
