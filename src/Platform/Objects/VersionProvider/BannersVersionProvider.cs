/*
 * Public class with only an empty constructor and no other members.
 */
using Ellano.Platform.Data;
using Ellano.Data;
using Ellano.Data.Filter;

namespace Platform.Objects.VersionProvider
{
  public class BannersVersionProvider
  {
    public BannersVersionProvider() { }
  }
}
