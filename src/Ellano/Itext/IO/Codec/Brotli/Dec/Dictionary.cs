/*
 * Declares a nested class whose only member shown is an empty public constructor.
 */
namespace Ellano.Itext.IO.Codec.Brotli.Dec
{
    internal sealed partial class Dictionary
    {
        private partial class DataHolder0
        {
            /// <summary>
            /// The empty body means constructing an instance does no work.
            /// </summary>
            public DataHolder0()
            {
            }
        }
    }
}
