/*
 * Tests patient registration, renaming, name building and id splitting against the in-memory
 * modelling base. Registered wraps the main base and makes patients that each come with a new
 * doctor; other test classes use it too. Because the base lives for the whole process, objects
 * pile up across tests, so every lookup goes by the ids a call returns. Combined ids are id *
 * 10000 + lib, so a patient's id ends in 0119 and a doctor's in 0120.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EMCCore.Models.Patient;
using EMCUMKBMethods;
using EMCUMKBMethods.Methods;
using UMKBNeedStuff;
using UMKBRequests;
using Xunit;

namespace EMCUMKBMethods.Tests
{
    public static class Registered
    {
        public static ModellingBase Main => ModellingCore.Base(Consts.UriModelling);

        /// <summary>Registers a patient with a new doctor; returns the patient's combined id and the doctor's id.</summary>
        public static (string patId, uint doctorId) PatientWithNewDoctor()
        {
            var pat = new Patient { lastname = "Orlov", firstname = "Oleg", patronymic = "Olegovich" };
            string patId = UPatientRegister.CreatePatientMod(pat, 0, null, null, "Dr. Orlova", null, "key", out _).patId;
            // Single throws unless the new patient has exactly one lib 120 link, the doctor
            // created from the given name.
            return (patId, Object(patId).links.Single(l => l.lib == 120).id);
        }

        public static UObject Object(string combinedId)
        {
            // "30119" splits into lib 119 and id 3.
            var (lib, id) = IdParser.ParseNewBigId(combinedId);
            return Main.Find(lib, id);
        }
    }

    public class IdLibTests
    {
        [Fact]
        public void SplitsCombinedIdBeyondUintRange()
        {
            // The value is beyond the uint range, yet value % 10000 gives lib 119 and value /
            // 10000 gives 123456789, which fits.
            var idLib = new IdLib(1234567890119UL);

            Assert.Equal(119, idLib.lib);
            Assert.Equal(123456789u, idLib.id);
        }
    }

    public class MakeNameTests
    {
        [Fact]
        public void JoinsNamePartsDateAndEmail()
        {
            // 631152000000 ms after the Unix epoch is 1990-01-01 00:00 UTC, hence 01_01_1990.
            var pat = new Patient { lastname = "Ivanov", firstname = "Ivan", patronymic = "Ivanovich", email = "i@x.org", birthdate = 631152000000 };
            Assert.Equal("Ivanov Ivan Ivanovich|01_01_1990|i@x.org", EMCUtils.MakeName(pat));
            Assert.Equal("Ivanov Ivan Ivanovich|01_01_1990|i@x.org", pat.name);

            pat.birthdate = null;
            // A null birthdate leaves the date part empty but keeps both separators.
            Assert.Equal("Ivanov Ivan Ivanovich||i@x.org", EMCUtils.MakeName(pat));

            // The date is written day first: 2 March 1985 gives 02_03_1985.
            Assert.Equal("Ivanov Ivan Ivanovich|02_03_1985|i@x.org", EMCUtils.MakeName("Ivanov", "Ivan", "Ivanovich", new DateTime(1985, 3, 2), "i@x.org"));
        }
    }

    public class CreatePatientModTests
    {
        [Fact]
        public void RegistersPatientWithValuesNewDoctorAndExtraLinks()
        {
            var (otherPatId, otherDoctorId) = Registered.PatientWithNewDoctor();
            var pat = new Patient { lastname = "Petrov", firstname = "Petr", patronymic = "Petrovich", email = "p@x.org", birthdate = 631152000000 };
            // Of these three, only the doctor's combined id is expected to become a link: the lib
            // 119 patient id and the text are left out, as the count at the end checks.
            var links = new List<string> { (otherDoctorId * 10000UL + 120).ToString(), otherPatId, "not a number" };

            var res = UPatientRegister.CreatePatientMod(pat, 0, null, null, "Dr. Smirnova", links, "key", out Patient result);

            Assert.Equal(200, res.alert.code);
            Assert.EndsWith("0119", res.patId);
            Assert.Same(pat, result);
            Assert.Equal(res.patId, result.id);
            Assert.Equal("Petrov Petr Petrovich|01_01_1990|p@x.org", result.name);
            Assert.Equal("Petrov Petr Petrovich", result.fio);

            var obj = Registered.Object(res.patId);
            Assert.Equal(result.name, obj.name);
            Assert.Equal("1990-01-01 00:00:00", obj.values["date_birth"]);
            Assert.Equal("Petrov Petr Petrovich", obj.values["full_name"]);
            Assert.Equal("Petr", obj.values["name"]);
            Assert.Equal("Petrov", obj.values["surname"]);
            Assert.Equal("Petrovich", obj.values["middle_name"]);
            Assert.Equal("p@x.org", obj.values["email"]);

            var newDoctor = obj.links.Single(l => l.lib == 120 && l.id != otherDoctorId);
            Assert.Equal("Dr. Smirnova", Registered.Main.Find(120, newDoctor.id).name);
            // 9113 is UDocPat's link lib.
            Assert.Equal("9113", newDoctor.linklib);
            Assert.Contains(obj.links, l => l.lib == 120 && l.id == otherDoctorId);
            // The lib 119 entry and the text are dropped.
            Assert.Equal(2, obj.links.Count);
        }

        [Fact]
        public void LinksExistingDoctorAndClinicAndKeepsCallersFio()
        {
            var (_, doctorId) = Registered.PatientWithNewDoctor();
            var clinic = new UMKB_Packet("key");
            int count = 1;
            var err = new UError();
            // A lone "new" field of lib 920 makes a bare object to act as the clinic; its id comes
            // back in the result log.
            clinic.modeling.Add(new UMKB_Field(null, null, null, null, null, 920, 1, ref count, ref err));
            clinic.UMKBRequest(Consts.UriModelling);
            uint clinicObj = (uint)clinic.URresult.log[0].id;
            var pat = new Patient { lastname = "Kuznetsova", firstname = "Maria", fio = "Maria Kuznetsova" };

            // An existing doctor and a clinic are passed as combined ids; the expected links hold
            // just these two, in this order, so no second doctor is made from the name.
            var res = UPatientRegister.CreatePatientMod(pat, 0, doctorId * 10000UL + 120, clinicObj * 10000UL + 920, "Dr. Orlova", null, "key", out _);

            var obj = Registered.Object(res.patId);
            // The caller's fio is kept instead of being rebuilt from surname, first name and
            // patronymic.
            Assert.Equal("Maria Kuznetsova", pat.fio);
            Assert.Equal("Maria Kuznetsova", obj.values["full_name"]);
            Assert.Equal(new[] { ((ushort)120, doctorId, "9113"), ((ushort)920, clinicObj, "9113") }, obj.links);
        }
    }

    public class RenameObjV2AsyncTests
    {
        static Patient RegisterPatient()
        {
            var pat = new Patient { lastname = "Volkov", firstname = "Ivan", patronymic = "Ilyich", email = "v@x.org" };
            UPatientRegister.CreatePatientMod(pat, 0, null, null, null, null, "key", out pat);
            return pat;
        }

        [Fact]
        public async Task ReplacesNameAndFieldsOfPatient()
        {
            var pat = RegisterPatient();
            pat.lastname = "Volkova";
            pat.birthdate = 631152000000;
            pat.snils = "112-233-445 95";

            Alert res = await UPatientRenamer.RenameObjV2Async(pat, "key");

            Assert.Equal(200, res.code);
            // The message carries the core's count of applied fields.
            Assert.Equal("8 of 8 fields applied", res.message);
            var obj = Registered.Object(pat.id);
            // By default the name is rebuilt from the changed surname, and the values written at
            // registration are replaced.
            Assert.Equal("Volkova Ivan Ilyich|01_01_1990|v@x.org", obj.name);
            Assert.Equal("Volkova", obj.values["surname"]);
            Assert.Equal("1990-01-01 00:00:00", obj.values["date_birth"]);
            Assert.Equal("112-233-445 95", obj.values["snils"]);
        }

        [Fact]
        public async Task SendsNameAsGivenWithoutRebuild()
        {
            var pat = RegisterPatient();
            pat.name = "Volkov I. I.";

            await UPatientRenamer.RenameObjV2Async(pat, "key", rebuldname: false);

            Assert.Equal("Volkov I. I.", Registered.Object(pat.id).name);
        }

        [Fact]
        public async Task DevReachesDevelopmentBase()
        {
            var pat = RegisterPatient();
            string name = pat.name;
            pat.lastname = "Volkonsky";

            // dev sends to UriModellingDev, a separate base without this patient, so no field
            // applies, the code is 400, and the main base keeps the old name and surname.
            Alert res = await UPatientRenamer.RenameObjV2Async(pat, "key", dev: true);

            Assert.Equal(400, res.code);
            Assert.StartsWith("0 of ", res.message);
            Assert.Equal(name, Registered.Object(pat.id).name);
            Assert.Equal("Volkov", Registered.Object(pat.id).values["surname"]);
        }
    }
}
