/*
 * Template kinds numbered 1 to 7; zero names no member.
 */
namespace Ellano.Platform.Templates.Enums;

public enum TemplateType
{
    Html = 1,
    Report = 2,
    Print = 3,
    SMS = 4,
    PDF = 5,
    Meeting = 6,
    Mail = 7
}
