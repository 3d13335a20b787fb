/*
 * For one document type, lists the event templates and secondary log links that belong to it.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Providers;

public class Template
{
    public string DocTypeUniqueId { get; set; }
    public List<EventTemplate> EventTemplates { get; set; }

    public List<SecondaryLog> SecondaryLogs { get; set; }
}
