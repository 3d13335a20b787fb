/*
 * Base class exposing a read-only DbHelper field initialised to null.
 */
using Ellano.Configurations;
using Ellano.Data;

namespace UniLogger
{
    public class BaseLogger
    {
        public readonly DbHelper dbHelper=null;
        public BaseLogger()
        {
            
        }
    }
}
