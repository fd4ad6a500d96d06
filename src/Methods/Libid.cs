/*
 * Holds a library number and object id, either of which may be unset.
 */
namespace EMCUMKBMethods.Methods
{
    public class Libid
    {
        public ushort? lib { get; set; }
        public uint? id { get; set; }

    }
}
