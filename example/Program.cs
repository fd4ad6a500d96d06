// Plays the library's caller against the stand-in modelling core in stubs/.
using System;
using System.Collections.Generic;
using System.Linq;
using EMCCore.Models.Patient;
using EMCUMKBMethods.Methods;
using EMCUMKBMethods.Requests;
using UMKBNeedStuff;
using UMKBRequests;

var first = new Patient { lastname = "Ivanov", firstname = "Ivan", patronymic = "Ivanovich", email = "ivanov@example.org", birthdate = 631152000000 };
// userid 0: no clinic user in this base, so the new doctor's link to it is skipped.
var created = UPatientRegister.CreatePatientMod(first, 0, null, null, "Dr. Petrova", null, "key", out first);
// first now holds the same Patient with id set to patId, the combined id * 10000 + 119; the rename
// below needs that id.
Console.WriteLine($"patient 1: patId {created.patId}, alert {created.alert.code}");

var second = new Patient { lastname = "Sidorova", firstname = "Anna", patronymic = "Petrovna", email = "sidorova@example.org" };
created = UPatientRegister.CreatePatientMod(second, 0, null, null, null, null, "key", out second);
Console.WriteLine($"patient 2: patId {created.patId}, alert {created.alert.code}");

first.lastname = "Ivanov-Smirnov";
first.snils = "112-233-445 95";
var renamed = await UPatientRenamer.RenameObjV2Async(first, "key");
Console.WriteLine($"rename: {renamed.message}");

// In a fresh base the first patient is object 1 of lib 119, and its lib 120 link is the doctor
// made for it at registration.
var doctor = ModellingCore.Base(Consts.UriModelling).Find(119, 1).links.First(l => l.lib == 120);
// Masters use the id * 10000 + lib layout; the second pair's lib 121 is not the doctor lib 120, so
// it comes back as an alert while the first pair is linked.
var link = new LinkDocPat(new RequestConnectDP
{
    longpairs = new List<BiLongID>
    {
        new BiLongID { masterid = doctor.id * 10000UL + 120, slaveid = ulong.Parse(second.id) },
        new BiLongID { masterid = doctor.id * 10000UL + 121, slaveid = ulong.Parse(second.id) },
    }
}, "key");
link.UpdateData();
Console.WriteLine($"link: {link.ULinkDP.URresult.coment}");
foreach (var alert in link.ULinkDP.URresult.Alerts)
    Console.WriteLine($"  alert {alert.title}: {alert.message.Trim()}");

Console.WriteLine("base:");
// Links are recorded on both objects, so each link prints twice, once under each end.
foreach (var obj in ModellingCore.Base(Consts.UriModelling).Objects().OrderBy(o => o.lib).ThenBy(o => o.id))
{
    Console.WriteLine($"  {obj.lib}:{obj.id} {obj.name}");
    foreach (var value in obj.values)
        Console.WriteLine($"    {value.Key} = {value.Value}");
    foreach (var l in obj.links)
        Console.WriteLine($"    link {l.linklib} to {l.lib}:{l.id}");
}
