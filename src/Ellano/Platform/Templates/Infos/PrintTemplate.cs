/*
 * Data record for a print. It pairs TemplateId and PrintProviderId with their objects, keeps a
 * nullable Id beside a non-nullable PrintTemplateId, and carries File and PrintedFile.
 */
using System;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.Templates.Infos;

public class PrintTemplate
{
    public long? Id { get; set; }

    public long PrintTemplateId { get; set; }
    public long TemplateId { get; set; }

    public Template Template { get; set; }

    public long PrintProviderId { get; set; }
    public PrintProvider PrintProvider { get; set; }

    public long RefId { get; set; }

    public DateTime PrintDate { get; set; }

    public File File { get; set; }
    public FileProperty PrintedFile { get; set; }
}
