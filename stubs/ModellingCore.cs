// Stand-in of the UMKB modelling core, which can't be had here: one in-memory base per address,
// no persistence, no network, no checks of key, mode, cache or user. It applies a packet's fields
// for real: new objects first (each gets the next id of its lib, from 1), then names, values
// and links; a field whose object the base doesn't hold is skipped with a "NotFound" alert.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UMKBNeedStuff;

namespace UMKBRequests
{
    public static class ModellingCore
    {
        static readonly ConcurrentDictionary<string, ModellingBase> bases = new ConcurrentDictionary<string, ModellingBase>();

        public static ModellingBase Base(string uri)
        {
            return bases.GetOrAdd(uri, _ => new ModellingBase());
        }
    }

    public class UObject
    {
        public ushort lib { get; set; }
        public uint id { get; set; }
        public string name { get; set; }
        public Dictionary<string, string> values { get; } = new Dictionary<string, string>();
        /// <summary>Both objects of a link list each other.</summary>
        public List<(ushort lib, uint id, string linklib)> links { get; } = new List<(ushort lib, uint id, string linklib)>();
    }

    public class ModellingBase
    {
        readonly Dictionary<(ushort, uint), UObject> objects = new Dictionary<(ushort, uint), UObject>();
        readonly Dictionary<ushort, uint> lastids = new Dictionary<ushort, uint>();

        public UObject Find(ushort lib, uint id)
        {
            lock (objects) return objects.GetValueOrDefault((lib, id));
        }

        public List<UObject> Objects()
        {
            lock (objects) return objects.Values.ToList();
        }

        internal UResult Apply(List<UMKB_Field> fields)
        {
            var result = new UResult();
            var made = new Dictionary<int, UObject>();
            int applied = 0;
            lock (objects)
            {
                foreach (var f in fields.Where(f => f.kind == "new"))
                {
                    lastids.TryGetValue(f.lib, out uint last);
                    var obj = new UObject { lib = f.lib, id = lastids[f.lib] = last + 1 };
                    objects[(obj.lib, obj.id)] = obj;
                    made[f.num] = obj;
                    result.log.Add(new ULog { lib = obj.lib, id = obj.id });
                    applied++;
                }
                foreach (var f in fields.Where(f => f.kind != "new"))
                {
                    UObject obj = Resolve(f.lib, f.id, f.newnum, made);
                    UObject other = f.kind == "bel" ? Resolve(f.tolib, f.toid, f.tonewnum, made) : obj;
                    if (obj == null || other == null)
                    {
                        string missing = obj == null ? f.lib + ":" + f.id : f.tolib + ":" + f.toid;
                        result.Alerts.Add(new UAlert { title = "NotFound", message = "Object " + missing + " is not in the base" });
                        continue;
                    }
                    if (f.kind == "bel")
                    {
                        obj.links.Add((other.lib, other.id, f.linklib));
                        other.links.Add((obj.lib, obj.id, f.linklib));
                    }
                    else if (f.kind == "name")
                    {
                        if (f.strong || obj.name == null) obj.name = f.value;
                    }
                    else if (f.strong || !obj.values.ContainsKey(f.valuename))
                    {
                        obj.values[f.valuename] = f.value;
                    }
                    applied++;
                }
            }
            result.coment = applied + " of " + fields.Count + " fields applied";
            return result;
        }

        UObject Resolve(ushort lib, string id, int? newnum, Dictionary<int, UObject> made)
        {
            if (newnum != null) return made.GetValueOrDefault(newnum.Value);
            return uint.TryParse(id, out uint n) ? objects.GetValueOrDefault((lib, n)) : null;
        }
    }
}
