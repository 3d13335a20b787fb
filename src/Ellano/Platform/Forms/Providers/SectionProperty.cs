/*
 * Places a property in a section by section name, form unique id and property name, with a group,
 * and stores the section type, width, row index and a status id as plain ints.
 */
namespace Ellano.Platform.Forms.Providers
{
    public class SectionProperty
    {
        public string SectionName { get; set; }
        public string FormUniqueId { get; set; }
        public string SectionPropertyName { get; set; }
        public string GroupName { get; set; }
        public int SectionType { get; set; }
        public int Width { get; set; }
        public int RowIndex { get; set; }
        public int SectionPropertyStatusId { get; set; }
    }
}
