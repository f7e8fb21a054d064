/*
 * Holds one text diff: a unit list built once by the factory passed to the constructor, the text
 * operations in the order they were added, and position, revision and plagiarism fields set by
 * callers. Enumerating the diff enumerates the unit list. Text is recomputed from the list on
 * every access.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elvera.Api.Data;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.Model
{
    public class XTextDiff : ITextDiff, IEnumerable<XUnit>
    {
        private readonly IXUnitList unitList;

        public int Start { get; set; }
        public int End { get; set; }

        public string Text => unitList.GetFullText();

        private readonly List<CapiTextOperation> textOperations = new List<CapiTextOperation>();

        /// <summary>
        /// The factory runs only here, once; UnitList and enumeration return that same list
        /// afterwards.
        /// </summary>
        public XTextDiff(Func<IXUnitList> xUnitListFactory)
        {
            unitList = xUnitListFactory();
        }
        
        public IEnumerable<CapiTextOperation> TextOperations => textOperations;

        public int Rev { get; set; }

        public IXUnitList UnitList => unitList;

        public void AddUnit(XUnit p)
        {
            unitList.AddToEnd(p);
        }

        public void AddTextOperation(CapiTextOperation textOperation)
        {
            textOperations.Add(textOperation);
        }

        public IEnumerator<XUnit> GetEnumerator()
        {
            return unitList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return unitList.GetEnumerator();
        }

        public bool IsPlagiarism { get; set; }
        public int RelatedRevision { get; set; }
    }
}
