/*
 * Pairs a class path with a library name, parsed from or joined back into one comma-separated
 * string.
 */
using System;

namespace Galmelio.Platform.AppKeys
{
  public class Package
  {
    public Package(String classPath, String library)
    {
      ClassPath = classPath;
      Library = library;
    }

    public Package(String package)
    {
      // Parts after the second are dropped, so "A,B,C" gives Library "B"; with no comma Library
      // stays null and ToString yields "A,".
      var packageSplit = package.Split(',');
      ClassPath = packageSplit[0];
      if (packageSplit.Length > 1)
        Library = packageSplit[1];
    }
    public String ClassPath { get; set; }
    public String Library { get; set; }
    public override string ToString()
    {
      return ClassPath + "," + Library;
    }
  }
}
