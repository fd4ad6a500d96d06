/*
 * Splits and combines numeric ids that pack a library number into the last four decimal digits and
 * an object id into the higher digits, so the value is id*10000+lib. The string overloads parse
 * first: on failure they return false and give null through the out value. ToOldShit re-packs a
 * value into the other layout, lib*10000000+id. ToNewBigID builds the packed form back from a
 * {lib, id} array.
 */
namespace EMCUMKBMethods
{
    internal class IdLib
    {
        public ushort lib { get; set; }
        public uint id { get; set; }

        public IdLib() { }
        public IdLib(ulong IdLibNewF)
        {
            // Example: 1230119 gives lib 119 and id 123. Subtracting lib first makes the division
            // exact.
            lib = (ushort)(IdLibNewF % 10000);
            id = (uint)((IdLibNewF - lib) / 10000);
        }

        public static ushort GetLib(ulong  IdLibNewF)
        {
          return  (ushort)(IdLibNewF % 10000);
        }

        public static ulong GetID(ulong IdLibNewF)
        {
            return (IdLibNewF - IdLibNewF % 10000) / 10000;
        }

        /// <summary>
        /// An unparsable string yields false with id set to null.
        /// </summary>
        public static bool GetID(string IdLibNewF, out ulong? id )
        {
            if (ulong.TryParse(IdLibNewF, out ulong  long_id))
            {
                id = (long_id - long_id % 10000) / 10000;
                return true;
            }
            else
            {
                id = null;
                return false;
            }

        }

        /// <summary>
        /// Index 0 holds the library and index 1 the id, which is the reverse of the order they
        /// appear in the number.
        /// </summary>
        public static uint[] GetLibId(ulong IdLibNewF)
        {
            uint[] id = new uint[2];
            id[0] = (uint)(IdLibNewF % 10000);
            id[1] = (uint)(( IdLibNewF - id[0]) / 10000);
          return  id;
        }

        public static bool GetLibId(string IdLibNewFormat,out uint[] ResV)
        {
            ResV = null;
            if (ulong.TryParse(IdLibNewFormat, out ulong id_long))
            {
                ResV = new uint[2];
                ResV[0] = (uint)(id_long % 10000);
                ResV[1] = (uint)((id_long - ResV[0] )/ 10000);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rejects a null array, a length other than two, and a zero library. Multiplying by 10000L
        /// makes the arithmetic long, so a large id cannot overflow uint.
        /// </summary>
        public static bool ToNewBigID(uint[] id, out string Res)
        {
            if (id == null || id.Length !=2 || id[0] == 0)
            {
                Res = null;
                return false;
            }
            Res = (id[1] * 10000L + id[0]).ToString();
            return true;
        }

        /// <summary>
        /// Example: 1230119 (lib 119, id 123) becomes 119*10000000+123 = 1190000123.
        /// </summary>
        public static bool ToOldShit(string libid, out string Res)
        {
            if (ulong.TryParse(libid, out ulong id_long))
            {
                uint[] id = new uint[2];
                id[0] = (uint)(id_long % 10000);
                id[1] = (uint)((id_long - id[0]) / 10000);
                Res = (id[0] * 10000000L + id[1]).ToString();
                return true;
            }
            else
            {
                Res = null;
                return false;
            }
        }

        /// <summary>
        /// This overload does none of the checks of the bool overload above.
        /// </summary>
        public static string ToNewBigID(uint[] id)
        {
            return (id[1] * 10000L + id[0]).ToString();
        }
    }
}
