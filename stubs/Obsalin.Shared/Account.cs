/*
 * Stands in for the host's shared library: the account that the host loads a plug-in for.
 */
namespace Obsalin.Shared;

public class Account
{
    public string Code { get; set; }
    public string Id { get; set; }
}
