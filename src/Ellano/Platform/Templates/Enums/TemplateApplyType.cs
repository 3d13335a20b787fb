/*
 * Template apply targets numbered 1 to 3; zero names none.
 */
namespace Ellano.Platform.Templates.Enums;

public enum TemplateApplyType
{
    Print = 1,
    Pdf = 2,
    Both = 3
}
