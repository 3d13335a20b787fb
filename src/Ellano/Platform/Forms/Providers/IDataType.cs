/*
 * Read-only description of a data type: numeric and unique ids, a name and a database type string.
 */
namespace Ellano.Platform.Forms.Providers
{
    public interface IDataType
    {
        long DataTypeId { get; }
        string DataTypeUniqueId { get; }
        string DataTypeName { get; }
        string DbDataType { get; }
    }
}
