/*
 * Validation type listed by Form.FormValidations; it holds no data, only a parameterless
 * constructor.
 */
namespace Ellano.Platform.Forms.Cache
{
    public class FormValidation
    {
        public FormValidation()
        {

        }
    }
}
