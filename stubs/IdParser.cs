// Stand-in of UMKBRequests' IdParser: only the member that src/ calls.
namespace UMKBRequests
{
    public static class IdParser
    {
        /// <summary>Reads the id * 10000 + lib layout; throws on text that is not an unsigned number.</summary>
        public static (ushort lib, uint id) ParseNewBigId(string bigid)
        {
            ulong value = ulong.Parse(bigid);
            return ((ushort)(value % 10000), (uint)(value / 10000));
        }
    }
}
