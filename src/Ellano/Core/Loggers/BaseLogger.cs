/*
 * Resolves the log writer registered under the name "common" once at construction, and resolves it
 * again on every GetCommonWriter call.
 */
namespace Ellano.Core.Loggers
{
    using Dependency;

    public class BaseLogger
    {
        protected readonly ILogWriter commonLogWriter;

        public BaseLogger()
        {
            commonLogWriter = DependencyConfig.Resolve<ILogWriter>("common");
        }

        protected ILogWriter GetCommonWriter()
        {
            return DependencyConfig.Resolve<ILogWriter>("common");
        }
    }
}
