namespace Ellano.Platform.Files.Enums
{
    /// <summary>
    /// Represents the different types of documents.
    /// </summary>
    public enum DocumentType
    {
        /// <summary>
        /// Represents an unknown document type.
        /// </summary>
        unknown = 1,

        /// <summary>
        /// Graphics Interchange Format (GIF) - Graphics files
        /// </summary>
        gif = 2,

        /// <summary>
        /// Joint Photographic Experts Group (JPEG) - Graphics files
        /// </summary>
        jpg = 3,

        /// <summary>
        /// Joint Photographic Experts Group (JPEG) - Graphics files
        /// </summary>
        jpeg = 4,

        /// <summary>
        /// Layered Vector File Format (AI) - Graphics files
        /// </summary>
        ai = 5,

        /// <summary>
        /// Tagged Image File Format (TIFF) - Graphics files
        /// </summary>
        tiff = 6,

        /// <summary>
        /// Bitmap File Format (BMP) - Graphics files
        /// </summary>
        bmp = 7,

        /// <summary>
        /// Portable Network Graphics File Format (PNG) - Graphics files
        /// </summary>
        png = 8,

        /// <summary>
        /// Adobe Photoshop file format (PSD) - Graphics files
        /// </summary>
        psd = 9,

        /// <summary>
        /// PostScript file format (PS) - Graphics files
        /// </summary>
        ps = 10,

        /// <summary>
        /// Scalable Vector Graphics File Format (SVG) - Graphics files
        /// </summary>
        svg = 11,

        /// <summary>
        /// OpenOffice Calc Spreadsheet file format (ODS) - Spreadsheet files
        /// </summary>
        ods = 12,

        /// <summary>
        /// Works spreadsheet file format (XLR) - Spreadsheet files
        /// </summary>
        xlr = 13,

        /// <summary>
        /// Microsoft Excel file format (XLS) - Spreadsheet files
        /// </summary>
        xls = 14,

        /// <summary>
        /// Microsoft Excel file format (XLSX) - Spreadsheet files
        /// </summary>
        xlsx = 15,

        /// <summary>
        /// Portable Document Format (PDF) - Word Processing files
        /// </summary>
        pdf = 16,

        /// <summary>
        /// Microsoft Word file format (DOCX) - Word Processing files
        /// </summary>
        docx = 17,

        /// <summary>
        /// Microsoft Word file format (DOC) - Word Processing files
        /// </summary>
        doc = 18,

        /// <summary>
        /// OpenOffice Text Document file format (ODT) - Word Processing files
        /// </summary>
        odt = 19,

        /// <summary>
        /// Rich Text Format (RTF) - Word Processing files
        /// </summary>
        rtf = 20,

        /// <summary>
        /// TeX (TEX) - Word Processing files
        /// </summary>
        tex = 21,

        /// <summary>
        /// Text File (TXT) - Word Processing files
        /// </summary>
        txt = 22,

        /// <summary>
        /// Works file format (WKS) - Word Processing files
        /// </summary>
        wks = 23,

        /// <summary>
        /// Works Processing (WPS) - Word Processing files
        /// </summary>
        wps = 24,

        /// <summary>
        /// WordPerfect File Format (WPD) - Word Processing files
        /// </summary>
        wpd = 25,

        /// <summary>
        /// Audio Video Interleave (AVI) - Video files
        /// </summary>
        avi = 26,

        /// <summary>
        /// Flash Video Stream (FLV) - Video files
        /// </summary>
        flv = 27,

        /// <summary>
        /// H.264 or MPEG-4 Part 10 (h264) - Video files
        /// </summary>
        h264 = 28,

        /// <summary>
        /// iTunes Video File (MPEG-4 Part 14) (M4V) - Video files
        /// </summary>
        m4v = 29,

        /// <summary>
        /// Matroska Multimedia Container (MKV) - Video files
        /// </summary>
        mkv = 30,

        /// <summary>
        /// Video Clip (MOV) - Video files
        /// </summary>
        mov = 31,

        /// <summary>
        /// MPEG-4 Part (MP4) - Video files
        /// </summary>
        mp4 = 32,

        /// <summary>
        /// MPEG Movie File (MPG) - Video files
        /// </summary>
        mpg = 33,

        /// <summary>
        /// MPEG Movie File (MPEG) - Video files
        /// </summary>
        mpeg = 34,

        /// <summary>
        /// RealMedia file (RM) - Video files
        /// </summary>
        rm = 35,

        /// <summary>
        /// Macromedia Shockwave Flash file format (SWF) - Video files
        /// </summary>
        swf = 36,

        /// <summary>
        /// DVD Video Object File (VOB) - Video files
        /// </summary>
        vob = 37,

        /// <summary>
        /// Windows Media Video (WMV) - Video files
        /// </summary>
        wmv = 38,

        /// <summary>
        /// MPEG-1 Audio Layer (MP3) - Music files
        /// </summary>
        mp3 = 39,

        /// <summary>
        /// Media Audio (MAV) - Music files
        /// </summary>
        mav = 40,

        /// <summary>
        /// Advanced Audio Coding (AAC) - Music files
        /// </summary>
        aac = 41,

        /// <summary>
        /// Vorbis Audio format (OGG) - Music files
        /// </summary>
        ogg = 42,

        /// <summary>
        /// Windows Media Audio Format (WMA) - Music files
        /// </summary>
        wma = 43,

        /// <summary>
        /// Audio Interchange Format (AIFF) - Music files
        /// </summary>
        aiff = 44,

        /// <summary>
        /// Free Lossless Audio Codec Format (FLAC) - Music files
        /// </summary>
        flac = 45,

        /// <summary>
        /// Apple Lossless Audio Codec Format (ALAC) - Music files
        /// </summary>
        alac = 46,

        /// <summary>
        /// Comma Separated Values (CSV) - Misc files
        /// </summary>
        csv = 47,

        /// <summary>
        /// eXtensible Mark-up Language File (XML) - Misc files
        /// </summary>
        xml = 48
    }
}
