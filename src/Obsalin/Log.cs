/*
 * One line of a scraping session's log: when it was written and what it says.
 */
using System;

namespace Obsalin;

public class Log
{
    public DateTime Time { get; set; }
    public string Message { get; set; }

    public override string ToString()
    {
        return $"{Time:HH:mm:ss} {Message}";
    }
}
