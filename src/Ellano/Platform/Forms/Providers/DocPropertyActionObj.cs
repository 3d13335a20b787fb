/*
 * Carries an old id and a new id together with a version guid and a from-task flag.
 */
namespace Ellano.Platform.Forms.Providers
{
    public class DocPropertyActionObj
    {
        public string Versionguid { get; set; }
        public long OldId { get; set; }
        public long NewId { get; set; }
        public bool IsFromTask { get; set; }

    }

}
