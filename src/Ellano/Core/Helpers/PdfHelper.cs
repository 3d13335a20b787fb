/*
 * Renders HTML into PDF files with iText's html2pdf converter. CreateFromFileAsync writes
 * caller-supplied HTML to a given path, using a bundled font and a chosen page size.
 * DataTableToPdfAsync builds the HTML itself from a header, one filled-in template per DataTable
 * row and a footer, then writes it under wwwroot. Every writer shares the static fileProvider
 * setting, read once when the type initializes: when it equals "1", the finished file is also read
 * back from disk and handed to fileHelper. Failures in CreateFromFileAsync become error responses,
 * while the table writers let exceptions propagate.
 */
using iText.Html2pdf;
using iText.Kernel.Pdf;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Platform.Data;
using Ellano.Configurations;
using Ellano.Dependency;
using iText.Layout.Font;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Text;
using System.Data;

namespace Ellano.Core.Helpers
{
    public class PdfHelper
    {
        /// <summary>
        /// Read once, when the type initializes, so a later configuration change has no effect
        /// until restart.
        /// </summary>
        private static string fileProvider = ConfigurationRegistry.Configuration["FileProvider"];
        /// <summary>
        /// Resolved once at type initialization and dereferenced with ! in SaveFileToServerAsync,
        /// so it must resolve whenever fileProvider is "1".
        /// </summary>
        protected internal static IFileHelper? fileHelper = DependencyConfig.Resolve<IFileHelper>();


        public static async Task<ActionResponse> CreateFromFileAsync(string filePath, string  htmlText, PageSize pageSize)
        {            
            try
            {
                // Both inputs are required; when both are empty, the HTML message is the one
                // reported.
                if(!string.IsNullOrEmpty(htmlText) && !string.IsNullOrEmpty(filePath))
                {
                    string htmlString = htmlText;
                    using (FileStream fs = new(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    using(PdfWriter sw = new(fs))
                    {
                        ConverterProperties converterProperties = new ConverterProperties();                        
                        PdfDocument pdfDocument = new PdfDocument(sw);
                        // The font path is relative to the process working directory, so the file
                        // is found only when the app runs from its content root.
                        string fontPath = Directory.GetCurrentDirectory() + "/wwwroot/libs/summernote/font/arial-unicode-ms.ttf";
                        FontProvider provider = new FontProvider();
                        // Registering this font with the converter lets it draw characters that
                        // the standard PDF fonts lack.
                        provider.AddFont(fontPath);
                        converterProperties.SetFontProvider(provider);
                        var iPageSize = GetPageSize(pageSize);
                        pdfDocument.SetDefaultPageSize(iPageSize);
                        HtmlConverter.ConvertToPdf(htmlString, pdfDocument, converterProperties);
                        if(fileProvider == "1")
                            await SaveFileToServerAsync(filePath);
                        return ActionResponse.CreateSuccessResponse("Sucess", "Pdf Created");
                    }
                }
                else
                {
                    if(string.IsNullOrEmpty(htmlText))
                        return ActionResponse.CreateErrorResponse("417", "Html cannot be empty");
                    return ActionResponse.CreateErrorResponse("417", "FilePath cannot be empty");
                }                
                
            }
            catch (Exception ex)
            {
                // Any exception, including a failed upload, becomes a "417" error response
                // carrying the message and the inner exception's text rather than being rethrown.
                return ActionResponse.CreateErrorResponse("417", "Message : " + ex.Message + "\n Inner Message : " + ex.InnerException);
            }
        }

        public static async Task<ActionResponse> CreateFromFileAsync(string filePath, string htmlText)
        {
            return await CreateFromFileAsync(filePath, htmlText, PageSize.A4);
        }

        /// <summary>
        /// A null value is treated as A4, and so is any value outside the four cases, such as 0,
        /// because iPageSize starts as A4.
        /// </summary>
        private static iText.Kernel.Geom.PageSize GetPageSize(PageSize? pageSize)
        {
            iText.Kernel.Geom.PageSize iPageSize = iText.Kernel.Geom.PageSize.A4;
            if(pageSize == null) pageSize = PageSize.A4;
            switch (pageSize)
            {
                case PageSize.A4: iPageSize = iText.Kernel.Geom.PageSize.A4; break;
                case PageSize.A3: iPageSize = iText.Kernel.Geom.PageSize.A3; break;
                case PageSize.A2: iPageSize = iText.Kernel.Geom.PageSize.A2; break;
                case PageSize.A1: iPageSize = iText.Kernel.Geom.PageSize.A1; break;
            }
            return iPageSize;
        }

        /// <summary>
        /// Returns an empty string when uploading is off or the file is not on disk; otherwise
        /// returns whatever SaveFileAsync returns for the bytes and path.
        /// </summary>
        protected internal static async Task<string> SaveFileToServerAsync(string filePath)
        {
            if(fileProvider != "1")
                return string.Empty;
            FileInfo attachedFile = new FileInfo(filePath);
            if (attachedFile.Exists == false)
                return string.Empty;
            byte[] bytes = System.IO.File.ReadAllBytes(filePath);
            Files.Requests.File file = new Files.Requests.File(bytes, string.Empty);
            file.FilePath = filePath;
            return await fileHelper!.SaveFileAsync(file, 1);
        }

        public static async Task<string> DataTableToPdfAsync(string path, DataTable dt, string title, string? headerText, string templateText, string? footerText, Dictionary<string, object>? tokens)
        {
            // The folder is under wwwroot, relative to the working directory, and is created when
            // it is missing. A path that names wwwroot already (the report export's temp folder)
            // lands there once, as ExcelHelper's paths do.
            var webPath = path.Replace("wwwroot", "").Replace("//", "/").TrimStart('/');
            // For example, "wwwroot/_files/tmp" becomes webPath "_files/tmp" and folder
            // "wwwroot/_files/tmp".
            var folder = Path.Combine("wwwroot", webPath);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // The name is the title with spaces and slashes removed, plus the current date, so two
            // exports with the same title on one day share a name and the later one overwrites the
            // earlier.
            var filename = GetUniqueFileName(title) + ".pdf";
            var filePath = Path.Combine(folder, filename);

            // Pre-extract placeholder columns
            HashSet<string> placeholderColumns = GetPlaceholderColumns(dt.Columns, templateText);

            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
            {
                using (var writer = new PdfWriter(fs))
                {
                    var builder = new StringBuilder();

                    // Header
                    if (!string.IsNullOrEmpty(headerText))
                    {
                        // Tokens are replaced before {{title}}, so a token whose key is "title"
                        // wins over the title argument.
                        headerText = ReplaceTokens(headerText, tokens);
                        headerText = headerText.Replace("{{title}}", title);
                        builder.Append(headerText);
                    }

                    // Body Rows
                    foreach (DataRow dr in dt.Rows)
                    {
                        string rowText = templateText;
                        foreach (string column in placeholderColumns)
                        {
                            // Commas inside values become spaces, so "1,200" is written as "1
                            // 200"; a DBNull value becomes an empty string.
                            var value = dr[column]?.ToString()?.Replace(',', ' ') ?? string.Empty;
                            // The interpolated string yields "{{Name}}" for column Name, which is
                            // the same pattern GetPlaceholderColumns searched for.
                            rowText = rowText.Replace($"{{{{{column}}}}}", value);
                        }
                        builder.Append(rowText);
                    }

                    // Footer
                    if (!string.IsNullOrEmpty(footerText))
                    {
                        // The footer is appended as given, without token or title replacement.
                        builder.Append(footerText);
                    }                    

                    // Convert to PDF
                    var converterProperties = new ConverterProperties();
                    // The document is disposed before the upload below, so the file on disk holds
                    // the finished PDF when SaveFileToServerAsync reads it.
                    using (var pdfDocument = new PdfDocument(writer))
                    {
                        HtmlConverter.ConvertToPdf(builder.ToString(), pdfDocument, converterProperties);
                    }

                    if (fileProvider == "1")
                    {
                        await SaveFileToServerAsync(filePath);
                    }
                }
            }

            // The file's web path ("/_files/.../x.pdf") is returned, as ExcelHelper returns its
            // files', so the link serves it; it is the same when the file is also uploaded.
            return "/" + Path.Combine(webPath, filename);
        }

        /// <summary>
        /// Keys are lowercased before matching, so a token "Name" only replaces "{{name}}" and
        /// never "{{Name}}".
        /// </summary>
        private static string ReplaceTokens(string text, Dictionary<string, object>? tokens)
        {
            if (tokens == null || tokens.Count == 0)
            {
                return text;
            }

            foreach (var ele in tokens)
            {
                var key = $"{{{{{ele.Key.ToLower()}}}}}";
                var val = ele.Value?.ToString() ?? string.Empty;
                text = text.Replace(key, val);
            }

            return text;
        }

        private static string GetUniqueFileName(string? reportTitle)
        {   
            if(string.IsNullOrEmpty(reportTitle))
                reportTitle = "";
            // The date part uses the year, the abbreviated month name and the day of month, with
            // no time, so the name changes only once per day.
            return reportTitle.Replace(" ", "").Replace("/", "").Trim() + "_" + DateTime.Now.ToString("yyyyMMMdd");
        }

        /// <summary>
        /// Only columns whose "{{ColumnName}}" appears in the template are kept, using a
        /// case-sensitive match, so each row does replacements only for those columns. For example,
        /// the template "&lt;td&gt;{{Id}}&lt;/td&gt;" with columns Id and Name yields {Id}.
        /// </summary>
        private static HashSet<string> GetPlaceholderColumns(DataColumnCollection dcs, string templateText)
        {
            var result = new HashSet<string>();

            foreach (DataColumn dc in dcs)
            {
                string col = $"{{{{{dc.ColumnName}}}}}";
                if (templateText.Contains(col))
                {
                    result.Add(dc.ColumnName);
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike DataTableToPdfAsync, this version requires non-null headerText and tokens, tries
        /// every column on every row, applies no wwwroot handling to path, and returns the disk
        /// path instead of a web path.
        /// </summary>
        public static async Task<string> DataTabletoPdfAsync_old(string path, DataTable dt, string title, string? headerText, string templateText, string? footerText, Dictionary<string, object>? tokens)
        {
            //Creating Folder on Server If not Exist
            var folder = "wwwroot/" + path;
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

            //Setting File Name
            var fileaname = GetUniqueFileName(title) + ".pdf";
            var filePath = Path.Combine(folder, fileaname);

            //Using File Stream
            using (FileStream fs = System.IO.File.Create(filePath))
            {
                //Using Pdf Writer
                PdfWriter sw = new PdfWriter(fs);
                StringBuilder builder = new StringBuilder();

                //Replacing Tokens In Header Text
                headerText = headerText!.Replace("{{title}}", title);
                // The tokens are applied after {{title}} here, the reverse of ReplaceTokens' order
                // in DataTableToPdfAsync.
                foreach (var ele in tokens!)
                {
                    var key = "{{" + ele.Key.ToLower() + "}}";
                    var val = ele.Value != null ? ele.Value.ToString() : "";
                    headerText = headerText.Replace(key, val);
                }
                builder.Append(headerText);

                //Iterating Over Rows In Data Table
                foreach (DataRow dr in dt.Rows)
                {
                    string values = templateText;
                    foreach (DataColumn dc in dt.Columns)
                    {
                        //Setting Col1 = dr[col1]
                        string column = dc.ColumnName;
                        string value = dr[dc.ColumnName]?.ToString()?.Replace(',', ' ') ?? string.Empty;
                        values = values.Replace("{{" + column + "}}", value);
                    }
                    builder.Append(values);
                }

                //Appending Html Text To String Builder
                builder.Append(footerText);

                ConverterProperties converterProperties = new ConverterProperties();
                //Converting StringBuilder To Pdf
                PdfDocument pdfDocument = new PdfDocument(sw);
                HtmlConverter.ConvertToPdf(builder.ToString(), pdfDocument, converterProperties);

                //Saving File To Server If Configured
                if (fileProvider == "1")
                    await SaveFileToServerAsync(filePath);
            }
            // The returned value is the relative disk path, such as "wwwroot/<path>/<name>.pdf",
            // not a servable link.
            return filePath;
        }
    }

    public enum PageSize
    {
        /// <summary>
        /// The members start at 1, so default(PageSize) is 0, which matches no member, and
        /// GetPageSize turns it into A4.
        /// </summary>
        A4 = 1, A3, A2, A1
    }
}
