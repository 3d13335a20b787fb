/*
 * Pairs a display name with an address string for one request participant.
 */
namespace Ellano.Helpers.Email.Requests
{
    public class EmailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
