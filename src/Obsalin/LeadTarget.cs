/*
 * An ad found on a search page, still to be read: its id and the address of its ad page.
 */
namespace Obsalin;

public class LeadTarget
{
    public string Id { get; set; }
    public string Url { get; set; }
}
