/*
 * Exception carrying one or more InvalidItem entries, with their messages joined by single spaces
 * as its message. Items ("A.", "X") and ("B.", "Y") give "A. B.", and the two-string constructor
 * wraps a single item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VallaLio.Seed.Validator;

namespace VallaLio.Seed.NLayer.ExceptionHandling
{
    public class BusinessRulesException : Exception
    {
        public BusinessRulesException(string message, string code)
            : this(new List<InvalidItem> { new InvalidItem(message, code) })
        {
        }

        public BusinessRulesException(List<InvalidItem> invalidItems)
            : base(string.Join(" ", invalidItems.Select(i => i.Message)))
        {
            this.InvalidItems = invalidItems;
        }

        public List<InvalidItem> InvalidItems { get; }
    }
}
