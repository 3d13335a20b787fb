/*
 * Holds a display name and an address string for one participant.
 */
namespace Ellano.Helpers.Email.Infos
{
    public class EmailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
