using System.Collections.Generic;
using UMKBNeedStuff;
using UMKBNeedStuff.DataContainer.Billing;

namespace EMCUMKBMethods.Requests
{
   /// <summary>
   /// Only one list is used: longpairs when it is non-empty, otherwise bigidpairs.
   /// </summary>
   public class RequestConnectDP
    {
        public Permit permit { get; set; }
        /// <summary>
        ///  так как лист бивалуе не для паблик выхода, стал просто Лист пар id-shnicков.
        /// </summary>
        public List<BiLongID> longpairs { get; set; }
        public List<BiBigID> bigidpairs { get; set; }

    }

    /// <summary>
    /// Values use the id * 10000 + lib layout; the master must be lib 120 and the slave lib 119.
    /// </summary>
    public class BiLongID
    {
        /// <summary>
        /// Эта конструкция нужна из-за того что в юнитах мы желаем принимвть разные данные.
        /// </summary>
        public ulong masterid { get; set; }
        public ulong slaveid { get; set; }
    }
    /// <summary>
    /// Values use the lib * 10000000 + id layout, read by LinkDocPat.GetLibID.
    /// </summary>
    public class BiBigID
    {
        public ulong masterid { get; set; }
        public ulong slaveid { get; set; }
    }

}
