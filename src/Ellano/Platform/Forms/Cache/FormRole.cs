/*
 * Form role type that holds no data; it has only a parameterless constructor.
 */
namespace Ellano.Platform.Forms.Cache
{
    public class FormRole
    {
        public FormRole()
        {

        }
    }
}
