namespace VELMEZO.Globalization
{
    /// <summary>
    /// The standard date and time formats; StandardFormatValues gives each one's format string.
    /// </summary>
    public enum StandardFormat
    {
        shortDate,
        longDate,
        fullShortDate,
        fullLongDate,
        generalShortDate,
        generalLongDate,
        monthAndDay,
        roundTripDate,
        RFC1123patternDate,
        sortableDate,
        shortTime,
        longTime,
        universalSortableDate,
        universalFullDate,
        yearAndMonth,
    }
}
