/*
 * Attribute carrying two key strings and an exclude flag, which is false unless built with enabled
 * set to false.
 */
using System;

namespace Ellano.Platform.Data
{
    public class AuditAttribute : Attribute
    {
        public string Key1;
        public string Key2;

        public bool IsExcludefromAudit;

        public AuditAttribute()
        {
            IsExcludefromAudit = false;
        }

        public AuditAttribute(bool enabled)
        {
            IsExcludefromAudit = !enabled;
        }
    }
}
