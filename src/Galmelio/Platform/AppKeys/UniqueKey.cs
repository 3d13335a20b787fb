using System;

namespace Galmelio.Platform.AppKeys
{
  /// <summary>
  /// Builds a key from its parts, or carries a fixed key that takes precedence.
  /// </summary>
  public class UniqueKey
  {
    public UniqueKey() { }

    public UniqueKey(String company, ModuleType moduleType, String module, String app, UniqueType uniqueType, String key)
    {
      Company = company;
      ModuleType = moduleType;
      Module = module;
      UniqueType = uniqueType;
      App = app;
      Key = key;
    }

    /// <summary>
    /// Sets only StaticKey; all composite parts keep their defaults.
    /// </summary>
    public UniqueKey(String key)
    {
      StaticKey = key;
    }

    /// <summary>
    /// Provide a particular company which this feature will be created for.
    /// </summary>
    private String Company { get; set; }
    /// <summary>
    /// For which module, this feature is created.
    /// </summary>
    private ModuleType ModuleType { get; set; }
    /// <summary>
    /// Provide the created module of this feature.
    /// </summary>
    private String Module { get; set; }
    /// <summary>
    /// Provide the installed app id.
    /// </summary>
    private String App { get; set; }
    /// <summary>
    /// Provide what type of feature you are going to create.
    /// </summary>
    private UniqueType UniqueType { get; set; }
    /// <summary>
    /// Unique key.
    /// </summary>
    private String Key { get; set; }
    /// <summary>
    /// Static key. overrides <see cref="UniqueKey"/>
    /// </summary>
    public String StaticKey { get; set; }

    /// <summary>
    /// A non-empty StaticKey wins. Otherwise parts are joined with underscores, and the type
    /// segment is dropped when it is None: company "C", module type M, module "Mod", app "A", key
    /// "K" gives "C_M_Mod_A_K". Any exception yields an empty string.
    /// </summary>
    public override String ToString()
    {
      try
      {
        return !String.IsNullOrEmpty(StaticKey) ? StaticKey : Company + "_" + ModuleType.ToString() + "_" + Module + "_" + App + "_" + (UniqueType == Galmelio.Platform.AppKeys.UniqueType.None ? "" : UniqueType.ToString() + "_") + Key;
      }
      catch (Exception)
      {
        return "";
      }
    }
  }
}
