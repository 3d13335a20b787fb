using System.Data;

namespace Ellano.Data
{
    public static class DataReaderExtensions
    {
        /// <summary>
        /// Reads a column as T; a database null gives default(T).
        /// </summary>
        public static T Get<T>(this IDataReader reader, int ordinal)
        {
            var value = reader.GetValue(ordinal);
            return value == null || value == DBNull.Value ? default(T) : value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
