/*
 * Combines insertion validators. CompositeAndValidator passes the candidates through each
 * validator in turn, so only insertions accepted by all of them remain. EmptyValidator returns its
 * input unchanged, and CompositeOrValidator only stores its validators.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.DTOs;

namespace EltaTo.Revit.InsertExtensions.Insertion.Validators
{
    public class CompositeAndValidator : IInsertionValidator
    {
        IEnumerable<IInsertionValidator> _validators;
        /// <summary>
        /// The cast makes this call the IEnumerable overload rather than this constructor itself.
        /// </summary>
        public CompositeAndValidator(params IInsertionValidator[] validators): this((IEnumerable<IInsertionValidator>)validators)
        {
           
        }

        public CompositeAndValidator(IEnumerable<IInsertionValidator> validators)
        {
            _validators = validators;
        }
        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,
            IEnumerable<InsertInfo> insertInfos)
        {
            // Each validator filters the previous one's output, so their order decides which
            // candidates each one sees; with no validators the input is returned as it is.
            var validatedInserts = insertInfos;
            foreach (var v in _validators)
            {
                validatedInserts = v.GetValidInsertions(host, rule, faceSearchingDirection, validatedInserts);
            }

            return validatedInserts;
        }
    }

    public class CompositeOrValidator
    {
        IEnumerable<IInsertionValidator> _validators;
        public CompositeOrValidator(params IInsertionValidator[] validators) : this((IEnumerable<IInsertionValidator>)validators)
        {

        }

        public CompositeOrValidator(IEnumerable<IInsertionValidator> validators)
        {
            _validators = validators;
        }
    }

    public class EmptyValidator : IInsertionValidator
    {
        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection,IEnumerable<InsertInfo> insertInfos)
        {
            return insertInfos;
        }
    }
}
