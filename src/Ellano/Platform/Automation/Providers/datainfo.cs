/*
 * Holds a list of entries, each with a name, a numeric id and an action string, alongside an html
 * string.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Providers;

public class datainfo
{
    public List<info> data { get; set; }
    public String html { get; set; }
}
public class info
{
    public string Name { get; set; }
    public long Id { get; set; }
    public String Action { get; set; }
}
