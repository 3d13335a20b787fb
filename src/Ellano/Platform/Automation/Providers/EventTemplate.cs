/*
 * Plain data classes for an event template: its type, names and auto-complete object text, plus a
 * list of notes, each with optional text and language and a system-generated flag. It also holds a
 * list of keys, each pairing a key name and document property name with a report, a report column
 * and a result column. Template keeps a list of these templates.
 */
using Ellano.Platform.Analytics.Providers;
using System.Collections.Generic;

namespace Ellano.Platform.Automation.Providers;

public class EventTemplate
{
    public string EventType { get; set; }
    public string EventName { get; set; }
    public string EventAliasName { get; set; }
    public string AutoCompleteObject { get; set; }

    public List<EventTemplateNote> EventTemplateNotes { get; set; }
    public List<EventTemplateKey> EventTemplateKeys { get; set; }
}
public class EventTemplateKey
{
    public string KeyName { get; set; }
    public string DocPropertyName { get; set; }
    public string ReportUniqueId { get; set; }
    public string ReportColumnName { get; set; }
    public string ResultColumnName { get; set; }
    public Report Report { get; set; }
}
public class EventTemplateNote
{
    public string? NotesText { get; set; }
    public string? Language { get; set; }
    public bool IsSystemGenerated { get; set; }
}
