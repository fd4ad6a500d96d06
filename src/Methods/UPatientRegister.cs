/*
 * Creates a new patient in the modelling core with one packet and returns its new id. A patient
 * field in library 119 is built, along with a new library-120 doctor when only a doctor name is
 * given. Links to the doctor, the clinic and any listed library-120 or library-121 objects are
 * added, together with child fields for the birth date, names and email. After sending, the first
 * library-119 entry in the result log yields the id. One counter, passed by ref to every field
 * constructor, numbers all fields, and Pat is modified in place.
 */
using System;
using System.Collections.Generic;
using SMCommonUtils;
using EMCCore.Models.Patient;
using UMKBNeedStuff;
using UMKBRequests;
using UMKBRequests.Modelling.U_AUD_Lib;

namespace EMCUMKBMethods.Methods
{
	public static class UPatientRegister
	{
		public static ResponseCrPatient CreatePatientMod(Patient Pat, ulong userid, ulong? doctorId, ulong? clinicId,string doctorName, List<string> links, string KeyModelling, out Patient ResultPatient)
		{
			// ResultPatient is the same object as Pat, so the name, fio and id set below are
			// visible through both.
			ResultPatient = Pat;
			var modelling = new UMKB_Packet(KeyModelling);
			modelling.mode = 1;
			modelling.cache = true;
			// This counter is shared by ref across every field built below, so all fields of the
			// packet draw from one running number.
			int count = 0;
			ResponseCrPatient output;
			// The clinic link below is built from this, when clinicId is given.
			ulong clinic_id = clinicId ?? 0; /// Вот же ладно. Раньше клиника была оч сложная и могла меняться. Теперь созданные пациенты это просто 
								 /// шнит 119. Кароче сейчас это легаси.

			uint[] user = new uint[2];
			uint[] doctor = new uint[2];
			UMKB_Field doctor_pat = null;
			UMKB_Field new_doctor = null;
			UMKB_Field new_patient = null;
			var UErr = new UError();
			if (doctorId != null)
			{
				// doctor stays zeroed when doctorId is null. It is read only when doctorId is
				// non-null and non-zero.
				doctor = IdLib.GetLibId((ulong)doctorId);
			}
			user = IdLib.GetLibId(userid);

			// A doctor is created only when the doctor id is null or 0 and a name is given. The
			// new doctor is tied to the user's object in the user's library.
			if ((doctorId == null || doctorId == 0) && !string.IsNullOrEmpty(doctorName))
			{
				new_doctor = new UMKB_Field(null, null, null, null, null, 120, 952, ref count, ref UErr);
				UMKB_Field new_doctor_name = new_doctor.CrChildName(doctorName, "name");/// название врача
				UMKB_Field clinic_user = new_doctor.BelAddInverse(user[1], null, ((ushort)user[0]), 920, 9112, ref count, ref UErr);//// К клиннике этой.

				modelling.modeling.AddRange(new List<UMKB_Field>() { new_doctor, clinic_user, new_doctor_name });
			}

            new_patient = new UMKB_Field(null, null, null, null, null, 119, 3001, ref count, ref UErr);
            // The doctor link depends on doctorName being non-empty, so a doctorId given without a
            // name produces no link.
            if (!string.IsNullOrEmpty(doctorName))
            {
	            if (doctorId != null && doctorId != 0)
	            {
		            doctor_pat = new_patient.BelAddInverse(doctor[1], null, (ushort)doctor[0], 97, 9113, ref count, ref UErr);
	            }
	            else
	            {
		            // new_doctor is not null here, because this branch matches the condition that
		            // created it.
		            doctor_pat = modelling.BelCreateBetween(new_doctor, new_patient, "9113", 97, ref count);
				}
	            modelling.modeling.AddRange(new List<UMKB_Field>() { doctor_pat });
            }


			// This builds the same string as EMCUtils.MakeName. The birth date appears both in the
			// name and in a separate date_birth field.
			if (Pat.birthdate != null)
			{
				DateTime birthday = Converter.Int64ToDateTime((long)Pat.birthdate);

				UMKB_Field birthday_field = new_patient.CrChildDate(birthday, "date_birth");
				modelling.modeling.Add(birthday_field);
				Pat.name = Pat.lastname + " " + Pat.firstname + " " + Pat.patronymic + "|" + birthday.ToString("dd_MM_yyyy") + "|" + Pat.email;

			}
			else
			{
				Pat.name = Pat.lastname + " " + Pat.firstname + " " + Pat.patronymic + "||" + Pat.email;
			}

			if (string.IsNullOrEmpty(Pat.fio))
			{
				Pat.fio = Pat.lastname + " " + Pat.firstname + " " + Pat.patronymic;
			}

			if (clinicId != null)
			{
				uint[] clinicidS = IdLib.GetLibId(clinic_id);
                UMKB_Field clinic_user = new_patient.BelAddInverse(clinicidS[1], null, (ushort)clinicidS[0], 97, 9113, ref count, ref UErr);//// К клиннике этой.
                modelling.modeling.Add(clinic_user);  
            }
			///настоящее имя.

			UMKB_Field name = new_patient.CrChildName(Pat.name, "name");/// Просто весь склеенный во всех ситуациях имя.
			modelling.modeling.AddRange(new List<UMKB_Field>() { new_patient, name });

			if (Pat.fio != null && Pat.fio != string.Empty)
			{
				modelling.modeling.Add(new_patient.AddNewVarcharTo(Pat.fio, null, "full_name"));
			}
			if (Pat.firstname != null && Pat.firstname != string.Empty)
			{
				modelling.modeling.Add(new_patient.AddNewVarcharTo(Pat.firstname, null, "name"));
			}
			if (Pat.lastname != null && Pat.lastname != string.Empty)
			{
				modelling.modeling.Add(new_patient.AddNewVarcharTo(Pat.lastname, null, "surname"));
			}
			if (Pat.patronymic != null && Pat.patronymic != string.Empty)
			{
				modelling.modeling.Add(new_patient.AddNewVarcharTo(Pat.patronymic, null, "middle_name"));
			}
			if (Pat.email != null && Pat.email != string.Empty)
			{
				modelling.modeling.Add(new_patient.AddNewVarcharTo(Pat.email, null, "email"));
			}

			// Only links in library 121 or 120 are attached; unparsable strings and other
			// libraries are skipped silently. Example: "770121" gives lib 121 and id 77, and is
			// linked.
			List<ushort> LinkedLibs = new List<ushort> { 121, 120 };

			if (links != null)
			{
				foreach (var i in links)
				{
					if (ulong.TryParse(i, out ulong linkid))
					{
						uint[] libtest = IdLib.GetLibId(linkid);
						if (LinkedLibs.Contains((ushort)libtest[0]))
						{
							modelling.modeling.Add(new_patient.BelAddInverse(libtest[1], null, (ushort)libtest[0], 97, 9113, ref count, ref UErr));
						}
					}
				}
			}


			modelling.UMKBRequestSP(Consts.UriModelling);
			/// глобальный алерт
			output = new ResponseCrPatient();

			if (modelling.URresult != null && modelling.URresult.log != null)
			{
				// The id is rebuilt in the packed form id*10000+119, so a log id of 45 gives
				// "450119". A missing entry or a zero id or lib leaves _id empty, which takes the
				// failure branch.
				var patLog = modelling.URresult.log.Find(x => x.lib == 119);
				string _id = "";
				if (patLog != null && patLog.id != 0 && patLog.lib != 0)
				{
					_id = (patLog.id * 10000 + 119).ToString();
				}
				if (!string.IsNullOrEmpty(_id))
				{
					output.patId = _id;
					output.alert = new Alert();
					output.alert.Ok();

				}
				else
				{
				// error
					output.alert = new Alert();
					output.alert.BadRequest(" pat Reg: Some in modelling-core not working Id esult eq null");
				}
			}
			else
			{
			// error
				output.alert = new Alert();
				output.alert.BadRequest("pat Reg Some in modelling-core not working UResult eq null");

			}
			// On either failure branch patId was never set and stays null, so Pat.id becomes null
			// as well.
			ResultPatient.id = output.patId;
			return output;
        }
    }
}
