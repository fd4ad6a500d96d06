/*
 * Sends an update packet for an existing patient: a new name record plus the first, last and
 * middle names, birth date, snils, full name and email fields. Each value is sent only when
 * non-empty. Pat.id is parsed into a library and id, and every field targets that object. The name
 * is rebuilt with EMCUtils.MakeName unless rebuldname is false. The core's reply is turned into an
 * Alert.
 */
using EMCCore.Models.Patient;
using System;
using System.Threading.Tasks;
using UMKBNeedStuff;
using UMKBRequests;
using UMKBRequests.Modelling.U_AUD_Lib;

namespace EMCUMKBMethods.Methods
{
    public static class UPatientRenamer
    {
        public static async Task<Alert> RenameObjV2Async(Patient Pat, string KeyModelling, bool rebuldname = true, int? user = null, bool dev = false)
        {
            var modellPack = new UMKB_Packet(KeyModelling);
            (ushort lib, uint id) patId = UMKBRequests.IdParser.ParseNewBigId(Pat.id);
            if (rebuldname)
            {
                // MakeName also overwrites Pat.name with the rebuilt string.
                modellPack.modeling.Add(modellPack.CrNewNamesStrong(patId.lib, patId.id.ToString(), EMCUtils.MakeName(Pat)));
            }
            else
            {
                // With rebuldname false, Pat.name is sent unchanged.
                modellPack.modeling.Add(modellPack.CrNewNamesStrong(patId.lib, patId.id.ToString(), Pat.name));
            }
            if (!string.IsNullOrEmpty(Pat.firstname))
            {
                modellPack.modeling.Add(modellPack.CrNewVarcharStrong(Pat.firstname, null, "name", patId.lib, patId.id.ToString()));
            }
            if (!string.IsNullOrEmpty(Pat.lastname))
            {
                modellPack.modeling.Add(modellPack.CrNewVarcharStrong(Pat.lastname, null, "surname", patId.lib, patId.id.ToString()));
            }
            if (!string.IsNullOrEmpty(Pat.patronymic))
            {
                modellPack.modeling.Add(modellPack.CrNewVarcharStrong(Pat.patronymic, null, "middle_name", patId.lib, patId.id.ToString()));
            }

            if (Pat.birthdate != null)
            {

                // The date is sent as yyyy-MM-dd HH:mm:ss text, a different format from the
                // dd_MM_yyyy used inside the name.
                modellPack.modeling.Add(modellPack.DateCreateStrong(SMCommonUtils.Converter.Int64ToDateTime((long)Pat.birthdate).ToString("yyyy-MM-dd HH:mm:ss"), "date_birth", patId.lib, patId.id.ToString()));
            }
            if (!string.IsNullOrEmpty(Pat.snils))
            {
                modellPack.modeling.Add(modellPack.CrNewVarcharStrong(Pat.snils, null, "snils", patId.lib, patId.id.ToString()));
            }
            if (!string.IsNullOrEmpty(Pat.fio))
            {
                modellPack.modeling.Add(modellPack.CrNewVarcharStrong(Pat.fio, null, "full_name", patId.lib, patId.id.ToString()));
            }
            if (!string.IsNullOrEmpty(Pat.email))
            {
                modellPack.modeling.Add(modellPack.CrNewVarcharStrong(Pat.email, null, "email", patId.lib, patId.id.ToString()));
            }
            modellPack.cache = true;
            // Index 0 is always the name record, since it is added first in both branches. Mode 3
            // is set on that record and on the packet.
            modellPack.modeling[0].mode = 3;
            modellPack.mode = 3;
            // A null user is sent as null.
            if (user != null)
            {
                modellPack.user = user;
            }
            else
            {
                modellPack.user = null;
            }
            modellPack.action = "add";
            // dev selects the development modelling URI instead of the regular one.
            modellPack.UMKBRequestSP(!dev ? Consts.UriModelling : Consts.UriModellingDev);
            var res = new UMKBNeedStuff.Alert();
            // The core's comment is the message; a missing result or any alert of the core fails.
            if (modellPack.URresult == null)
            {
                res.BadRequest("pat Rename: Some in modelling-core not working UResult eq null");
            }
            else if (modellPack.URresult.Alerts.Count != 0)
            {
                res.BadRequest(modellPack.URresult.coment);
            }
            else
            {
                res.Ok();
                res.message = modellPack.URresult.coment;
            }
            return res;
        }
    }
}
