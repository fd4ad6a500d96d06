/*
 * Checks that LinkDocPat links an existing doctor to an existing patient, then reads the result
 * back from the in-memory base at Consts.UriModelling. Pairs come in two layouts: longpairs use
 * the combined id * 10000 + lib, bigidpairs use lib * 10000000 + id. Each test registers its own
 * patients and doctors through Registered, so ids depend on what other tests already made and are
 * never hard-coded.
 */
using System.Collections.Generic;
using System.Linq;
using EMCUMKBMethods.Methods;
using EMCUMKBMethods.Requests;
using Xunit;

namespace EMCUMKBMethods.Tests
{
    public class LinkDocPatTests
    {
        static bool Linked(string patId, uint doctorId) => Registered.Object(patId).links.Any(l => l.lib == 120 && l.id == doctorId);

        [Fact]
        public void LinksDoctorToPatientInBothLayouts()
        {
            var (_, doctorId) = Registered.PatientWithNewDoctor();
            var (longPat, _) = Registered.PatientWithNewDoctor();
            var (bigPat, _) = Registered.PatientWithNewDoctor();
            // Turns the combined id into the big layout: "30119" gives 30119 / 10000 = 3 and so
            // 1190000003.
            ulong bigPatId = 1190000000UL + ulong.Parse(bigPat) / 10000;

            var byLong = new LinkDocPat(new RequestConnectDP { longpairs = new List<BiLongID> { new BiLongID { masterid = doctorId * 10000UL + 120, slaveid = ulong.Parse(longPat) } } }, "key");
            byLong.UpdateData();
            var byBig = new LinkDocPat(new RequestConnectDP { bigidpairs = new List<BiBigID> { new BiBigID { masterid = 1200000000UL + doctorId, slaveid = bigPatId } } }, "key");
            byBig.UpdateData();

            Assert.Equal("1 of 1 fields applied", byLong.ULinkDP.URresult.coment);
            Assert.Equal("1 of 1 fields applied", byBig.ULinkDP.URresult.coment);
            Assert.True(Linked(longPat, doctorId));
            Assert.True(Linked(bigPat, doctorId));
        }

        [Fact]
        public void WrongLibIsReportedWhileValidPairIsLinked()
        {
            var (_, doctorId) = Registered.PatientWithNewDoctor();
            var (patId, _) = Registered.PatientWithNewDoctor();
            var link = new LinkDocPat(new RequestConnectDP { longpairs = new List<BiLongID>
            {
                new BiLongID { masterid = doctorId * 10000UL + 121, slaveid = ulong.Parse(patId) },
                new BiLongID { masterid = doctorId * 10000UL + 120, slaveid = ulong.Parse(patId) },
            } }, "key");

            link.UpdateData();

            var alert = Assert.Single(link.ULinkDP.URresult.Alerts);
            Assert.Equal("ErrorDataContent", alert.title);
            Assert.StartsWith("Pair num 0 MasterVal " + (doctorId * 10000UL + 121), alert.message);
            Assert.True(Linked(patId, doctorId));
        }

        [Fact]
        public void NoPairsSendsNothing()
        {
            var link = new LinkDocPat(new RequestConnectDP { longpairs = new List<BiLongID>() }, "key");

            link.UpdateData();

            // With no pairs nothing is sent, so the packet's result stays null.
            Assert.Null(link.ULinkDP.URresult);
        }

        [Fact]
        public void PrepareAfterKeyOnlyConstructorLinksAsRequestConstructor()
        {
            var (_, doctorId) = Registered.PatientWithNewDoctor();
            var (patId, _) = Registered.PatientWithNewDoctor();
            var link = new LinkDocPat("key");

            link.PrepareConnectDocToPat(new RequestConnectDP { longpairs = new List<BiLongID> { new BiLongID { masterid = doctorId * 10000UL + 120, slaveid = ulong.Parse(patId) } } }, "key");
            link.UpdateData();

            Assert.Equal("1 of 1 fields applied", link.ULinkDP.URresult.coment);
            Assert.True(Linked(patId, doctorId));
        }
    }
}
