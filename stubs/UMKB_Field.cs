// Stand-in of UMKBRequests' UMKB_Field: one field of a modelling packet, with only the members
// that src/ calls. The stand-in core (ModellingCore) reads the internal members.
using System;
using UMKBNeedStuff;

namespace UMKBRequests
{
    public class UMKB_Field
    {
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public int mode { get; set; }

        internal int num;
        /// <summary>"new", "name", "varchar", "date" or "bel".</summary>
        internal string kind;
        // The object the field is on: an existing one by lib and id, or a new one of the same
        // packet by the number of its "new" field.
        internal ushort lib;
        internal string id;
        internal int? newnum;
        // The other object of a "bel" link, named the same way.
        internal ushort tolib;
        internal string toid;
        internal int? tonewnum;
        internal string linklib;
        internal int level;
        internal string valuename;
        internal string value;
        /// <summary>A strong value replaces the one the object holds; another is set only where none is.</summary>
        internal bool strong;

        internal UMKB_Field() { }

        /// <summary>A "bel" link between two existing objects; the field gets num and count advances.</summary>
        public UMKB_Field(string id, string lib, string toid, string tolib, int num, ref int count, ushort linklib, int level, string value, string kind, string action, int flag)
        {
            this.id = id;
            this.lib = ushort.Parse(lib);
            this.toid = toid;
            this.tolib = ushort.Parse(tolib);
            this.num = num;
            count++;
            this.linklib = linklib.ToString();
            this.level = level;
            this.kind = kind;
        }

        /// <summary>A new object in lib; its other fields point at it by the number it takes from count.</summary>
        public UMKB_Field(string id, string name, string value, string toid, string tolib, ushort lib, int type, ref int count, ref UError error)
        {
            kind = "new";
            this.lib = lib;
            num = count++;
            newnum = num;
        }

        internal static UMKB_Field On(ushort lib, string id, int? newnum, string kind, string valuename, string value, bool strong)
        {
            return new UMKB_Field { lib = lib, id = id, newnum = newnum, kind = kind, valuename = valuename, value = value, strong = strong };
        }

        public UMKB_Field CrChildName(string name, string valuename)
        {
            return On(lib, id, newnum, "name", valuename, name, false);
        }

        public UMKB_Field CrChildDate(DateTime date, string valuename)
        {
            return On(lib, id, newnum, "date", valuename, date.ToString(DateFormat), false);
        }

        public UMKB_Field AddNewVarcharTo(string value, string unit, string valuename)
        {
            return On(lib, id, newnum, "varchar", valuename, value, false);
        }

        /// <summary>A "bel" link from on's object to the other one; the field takes the next count.</summary>
        internal static UMKB_Field Bel(UMKB_Field on, ushort tolib, string toid, int? tonewnum, string linklib, int level, ref int count)
        {
            var bel = On(on.lib, on.id, on.newnum, "bel", null, null, false);
            bel.tolib = tolib;
            bel.toid = toid;
            bel.tonewnum = tonewnum;
            bel.linklib = linklib;
            bel.level = level;
            bel.num = count++;
            return bel;
        }

        /// <summary>Links the object toid of lib tolib to this field's object.</summary>
        public UMKB_Field BelAddInverse(uint toid, string unit, ushort tolib, int level, ushort linklib, ref int count, ref UError error)
        {
            return Bel(this, tolib, toid.ToString(), null, linklib.ToString(), level, ref count);
        }
    }
}
