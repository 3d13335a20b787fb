/*
 * Groups an ordered list of FormProperty objects under a named section that has a section type.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Providers
{
   public class Section
    {       
        public string SectionName { get; set; }
        public Enums.SectionType SectionType { get; set; }
        public List<FormProperty> FormProperties { get; set; }
    }
}
