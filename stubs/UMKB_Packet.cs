// Stand-in of UMKBRequests' UMKB_Packet: only the members that src/ calls. Sending hands the
// packet to the stand-in core (ModellingCore) instead of a server.
using System.Collections.Generic;
using UMKBNeedStuff;

namespace UMKBRequests
{
    public class UMKB_Packet
    {
        public string key { get; set; }
        public int mode { get; set; }
        public bool cache { get; set; }
        public int? user { get; set; }
        public string action { get; set; }
        public List<UMKB_Field> modeling { get; set; } = new List<UMKB_Field>();
        /// <summary>Null until the packet is sent.</summary>
        public UResult URresult { get; set; }

        public UMKB_Packet(string key)
        {
            this.key = key;
        }

        public UMKB_Field BelCreateBetween(UMKB_Field master, UMKB_Field slave, string linklib, int level, ref int count)
        {
            return UMKB_Field.Bel(master, slave.lib, slave.id, slave.newnum, linklib, level, ref count);
        }

        public UMKB_Field CrNewNamesStrong(ushort lib, string id, string name)
        {
            return UMKB_Field.On(lib, id, null, "name", null, name, true);
        }

        public UMKB_Field CrNewVarcharStrong(string value, string unit, string valuename, ushort lib, string id)
        {
            return UMKB_Field.On(lib, id, null, "varchar", valuename, value, true);
        }

        /// <summary>date is in the "yyyy-MM-dd HH:mm:ss" form.</summary>
        public UMKB_Field DateCreateStrong(string date, string valuename, ushort lib, string id)
        {
            return UMKB_Field.On(lib, id, null, "date", valuename, date, true);
        }

        public void UMKBRequest(string uri)
        {
            URresult = ModellingCore.Base(uri).Apply(modeling);
        }

        public void UMKBRequestSP(string uri)
        {
            UMKBRequest(uri);
        }
    }

    public class UResult
    {
        public List<UAlert> Alerts { get; set; } = new List<UAlert>();
        /// <summary>The objects that the packet created.</summary>
        public List<ULog> log { get; set; } = new List<ULog>();
        public string coment { get; set; }
    }

    public class ULog
    {
        public ushort lib { get; set; }
        public ulong id { get; set; }
    }
}
