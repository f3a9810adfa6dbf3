/*
 * A minimal IGrouping that pairs a key with a caller-supplied sequence. It keeps the sequence
 * reference instead of copying it, so enumeration reflects later changes to that sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public class MyGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        readonly TKey key;
        readonly IEnumerable<TElement> values;

        public MyGrouping(TKey key, IEnumerable<TElement> values)
        {
            // Null values are rejected, but a null key is accepted.
            if (values == null)
                throw new ArgumentNullException("values");
            this.key = key;
            this.values = values;
        }

        public TKey Key => key;

        public IEnumerator<TElement> GetEnumerator()
        {
            return values.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
