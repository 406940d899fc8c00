/*
 * Maps each StandardFormat value to the single-letter standard date and time format string of the
 * kind DateTime.ToString accepts. The letters are case-sensitive, so "d" and "D" give different
 * layouts, and the actual text depends on the culture used when formatting.
 */
using System.Collections.Generic;

namespace VELMEZO.Globalization
{
    public static class StandardFormatValues
    {
        /// <summary>
        /// Only the field reference is readonly, so entries can still be added or replaced at
        /// runtime. Using the indexer with a StandardFormat that has no entry throws
        /// KeyNotFoundException, and a duplicate key in this initializer would throw when the class
        /// is first initialized.
        /// </summary>
        public static readonly Dictionary<StandardFormat, string> vals = 
            new Dictionary<StandardFormat, string>()
        {
            { StandardFormat.shortDate, "d" },                      // dd.mm.yyyy
            { StandardFormat.longDate, "D" },                       // Monday, April 24, 2017
            { StandardFormat.fullShortDate, "f" },                  // Monday, April 24, 2017 6:26 PM

            { StandardFormat.fullLongDate, "F" },                   // Monday, April 24, 2017 6:26:50 PM

            { StandardFormat.generalShortDate, "g" },               // 04/24/2017 6:28 PM

            { StandardFormat.generalLongDate, "G" },                // 04/24/2017 6:28:13 PM

            { StandardFormat.monthAndDay, "m" },                    // April 24

            { StandardFormat.roundTripDate, "o" },                  // 2017-04-24T18:28:45.4951062+03:00

            { StandardFormat.RFC1123patternDate, "r" },             // Mon, 24 Apr 2017 18:29:06 GMT

            { StandardFormat.sortableDate, "s" },                   // 2017-04-24T18:29:26

            { StandardFormat.shortTime, "t" },                      // 6:29 PM

            { StandardFormat.longTime, "T" },                       // 6:29:43 PM

            { StandardFormat.universalSortableDate, "u" },          // 2017-04-24 15:30:00Z

            { StandardFormat.universalFullDate, "U" },              // Monday, April 24, 2017 10:30:45 PM

            { StandardFormat.yearAndMonth, "y" },                   // April 2017
        };
    }
}
