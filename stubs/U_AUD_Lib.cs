// Stand-in of UMKBRequests' lib numbers: only the ones that src/ uses.
namespace UMKBRequests.Modelling.U_AUD_Lib
{
    public static class UMaEnt
    {
        public static class UDoctor { public const ushort ValueLib = 120; }
        public static class UPatient { public const ushort ValueLib = 119; }
    }

    public static class ULink
    {
        public static class UDocPat
        {
            public const ushort ValueLib = 9113;
            public const int level = 97;
        }
    }
}
