/*
 * One ad read as a lead: its id and address, its title, and the seller's name and phone.
 */
namespace Obsalin;

public class Lead
{
    public string Id { get; set; }
    public string Url { get; set; }
    public string Title { get; set; }
    public string Seller { get; set; }
    public string Phone { get; set; }
}
