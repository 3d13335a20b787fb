/*
 * Holds three industry identifier strings, each formed as Ellano_Industries_ followed by the
 * industry name.
 */
using System;

namespace Ellano.Platform.Industries.Resources;

public static class Industries
{
    public static String Lubricants = "Ellano_Industries_Lubricants";
    public static string Tyres = "Ellano_Industries_Tyres";
    public static string Steel = "Ellano_Industries_Steel";
}
