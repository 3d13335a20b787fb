/*
 * Internal class with only an empty constructor; it holds no state.
 */
using Ellano.Platform.Data;
using Ellano.Data;
using Ellano.Data.Filter;

namespace Platform.Objects.VersionProvider
{
  internal class BannerGroupsVersionProvider
  {
    public BannerGroupsVersionProvider() { }
  }
}
