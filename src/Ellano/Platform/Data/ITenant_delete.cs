/*
 * Declares a single read-write property named tenantid, written in lower case.
 */
namespace Ellano.Platform.Data
{
    public interface ITenant_delete
    {
         long tenantid { get; set; }        
    }
}
