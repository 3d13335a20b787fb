/*
 * Empty base class with only a public parameterless constructor.
 */
namespace Ellano.Core.Loggers
{
    public class BaseLogWriter
    {
        public BaseLogWriter() { }
    }
}
