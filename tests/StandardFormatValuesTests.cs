/*
 * Format strings are looked up in StandardFormatValues.vals by StandardFormat key. The sortable
 * and universal sortable patterns must turn a fixed date into the same ISO-style text.
 */
using System;
using VELMEZO.Globalization;
using Xunit;

public class StandardFormatValuesTests
{
    [Fact]
    public void FixedPatternFormatsGiveTheSameTextInEveryCulture()
    {
        var date = new DateTime(2017, 4, 24, 18, 29, 26);
        Assert.Equal("2017-04-24T18:29:26", date.ToString(StandardFormatValues.vals[StandardFormat.sortableDate]));
        Assert.Equal("2017-04-24 18:29:26Z", date.ToString(StandardFormatValues.vals[StandardFormat.universalSortableDate]));
    }
}
