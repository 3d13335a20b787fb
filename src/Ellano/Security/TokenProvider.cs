/*
 * Chooses the token helper by environment. When AppSettings:Environment contains "prod", it
 * resolves the ITokenHelper registered as "AESHelper"; otherwise it calls Resolve<ITokenHelper>()
 * without a name, so "Staging" gets the unnamed one. It resolves again on every call.
 */
using Ellano.Configurations;
using Ellano.Dependency;

namespace Ellano.Security
{
    public static class TokenProvider
    {
        public static ITokenHelper GetTokenHelper()  
        {
            if (ConfigurationRegistry.IsProductionEnvironment())
                return GetAESHelper();
            else
                return GetBase64Helper();
            
          }
        private static ITokenHelper GetBase64Helper()
        {
          return  DependencyConfig.Resolve<ITokenHelper>();
        }
        private static ITokenHelper GetAESHelper()
        {
           return DependencyConfig.Resolve<ITokenHelper>("AESHelper");
        }

    }
}
