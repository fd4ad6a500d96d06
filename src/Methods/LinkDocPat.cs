/*
 * Collects doctor–patient link fields into a modelling packet and sends it. Each pair is given
 * either as id*10000+lib numbers (longpairs) or as lib*10000000+id numbers (bigidpairs). When
 * longpairs has entries, bigidpairs is ignored. Masters must be in library 120 and slaves in
 * library 119; a pair failing either check becomes error text instead of a field. Either the
 * request constructor or PrepareConnectDocToPat must run before UpdateData, which reads the error
 * fields they set.
 */
using System;
using System.Collections.Generic;
using UMKBRequests;
using UMKBRequests.Modelling.U_AUD_Lib;
using UMKBNeedStuff;
using UMKBNeedStuff.DataContainer.Billing;
using EMCUMKBMethods.Requests;

namespace EMCUMKBMethods.Methods
{
	public class LinkDocPat
	{
         /// <summary>
         /// Main pack to send 
         /// </summary>
		public UMKB_Packet ULinkDP = new UMKB_Packet("");
	    /// <summary>
	    /// Set to HaveNoCorrectData when neither pair list has entries. Any non-empty value stops
	    /// UpdateData from sending.
	    /// </summary>
	    private string CommonErrorMSG;
		/// <summary>
		/// Holds one message per rejected pair, naming the pair index and the offending value.
		/// These messages never stop the send.
		/// </summary>
		private List<string> AddingErrors;

        public LinkDocPat(string Key)
        {
            ULinkDP.key = Key;
        }
		public LinkDocPat() { }

		/// <summary>
		/// Fills the packet immediately, numbering its fields from 1.
		/// </summary>
		public LinkDocPat(RequestConnectDP input, string Key)

		{
			CommonErrorMSG = "";
			ULinkDP.key = Key;
			int Count = 1;
			AddingErrors = new List<string>();
			// bigidpairs is read only when longpairs is null or empty.
			if (input.longpairs != null && input.longpairs.Count != 0)
			{
				for (int i = 0; i < input.longpairs.Count; i++)
				{
					string PairErr = "";

					Libid nummaster = GetLibIDNew(input.longpairs[i].masterid);
					Libid numslave = GetLibIDNew(input.longpairs[i].slaveid);
					// Example: master 450120 decodes to lib 120 and id 45 and passes. A master in
					// library 119 adds an error line, and the pair is skipped.
					if (nummaster.lib != 120)
					{
						PairErr += "Pair num " + i.ToString() + " MasterVal " + input.longpairs[i].masterid.ToString() + " not correct lib  " + Environment.NewLine;
					}
					if (numslave.lib != 119)
					{
						PairErr += "Pair num " + i.ToString() + " SlaveVal " + input.longpairs[i].slaveid.ToString() + " not correct lib  " + Environment.NewLine;
					}
					if (PairErr == "")
					{
						// Count goes in, and its value after the field is built comes back out, so
						// the numbering carries from one pair to the next.
						AddPatientToDoctor(nummaster.id.ToString(), numslave.id.ToString(), out Count, Count);
					}
					else
					{
						AddingErrors.Add(PairErr);
					}
				}
			}
			else if (input.bigidpairs != null && input.bigidpairs.Count != 0)
			{
				for (int i = 0; i < input.bigidpairs.Count; i++)
				{
					string PairErr = "";
					Libid nummaster = GetLibID(input.bigidpairs[i].masterid);
					Libid numslave = GetLibID(input.bigidpairs[i].slaveid);
					if (nummaster.lib != 120)
					{
						PairErr += "Pair num " + i.ToString() + " MasterVal " + input.bigidpairs[i].masterid.ToString() + " not correct lib  " + Environment.NewLine;
					}
					if (numslave.lib != 119)
					{
						PairErr += "Pair num " + i.ToString() + " SlaveVal " + input.bigidpairs[i].slaveid.ToString() + " not correct lib  " + Environment.NewLine;
					}
					if (PairErr == "")
					{
						AddPatientToDoctor(nummaster.id.ToString(), numslave.id.ToString(), out Count, Count);
					}
					else
					{
						AddingErrors.Add(PairErr);
					}
				}
			}
			else
			{
				CommonErrorMSG += "HaveNoCorrectData";
			}
		}
        public void PrepareConnectDocToPat(RequestConnectDP input, string Key)

        {
            CommonErrorMSG = "";
            ULinkDP.key = Key;
            // Numbering continues after any fields already in the packet, so repeated calls append
            // to the same packet. Both error fields are reset here, so only the errors of the last
            // call are reported.
            int Count = ULinkDP.modeling.Count + 1;
            AddingErrors = new List<string>();
            if (input.longpairs != null && input.longpairs.Count != 0)
            {
                for (int i = 0; i < input.longpairs.Count; i++)
                {
                    string PairErr = "";

                    Libid nummaster = GetLibIDNew(input.longpairs[i].masterid);
                    Libid numslave = GetLibIDNew(input.longpairs[i].slaveid);
                    if (nummaster.lib != 120)
                    {
                        PairErr += "Pair num " + i.ToString() + " MasterVal " + input.longpairs[i].masterid.ToString() + " not correct lib  " + Environment.NewLine;
                    }
                    if (numslave.lib != 119)
                    {
                        PairErr += "Pair num " + i.ToString() + " SlaveVal " + input.longpairs[i].slaveid.ToString() + " not correct lib  " + Environment.NewLine;
                    }
                    if (PairErr == "")
                    {
                        AddPatientToDoctor(nummaster.id.ToString(), numslave.id.ToString(), out Count, Count);
                    }
                    else
                    {
                        AddingErrors.Add(PairErr);
                    }
                }
            }
            else if (input.bigidpairs != null && input.bigidpairs.Count != 0)
            {
                for (int i = 0; i < input.bigidpairs.Count; i++)
                {
                    string PairErr = "";
                    Libid nummaster = GetLibID(input.bigidpairs[i].masterid);
                    Libid numslave = GetLibID(input.bigidpairs[i].slaveid);
                    if (nummaster.lib != 120)
                    {
                        PairErr += "Pair num " + i.ToString() + " MasterVal " + input.bigidpairs[i].masterid.ToString() + " not correct lib  " + Environment.NewLine;
                    }
                    if (numslave.lib != 119)
                    {
                        PairErr += "Pair num " + i.ToString() + " SlaveVal " + input.bigidpairs[i].slaveid.ToString() + " not correct lib  " + Environment.NewLine;
                    }
                    if (PairErr == "")
                    {
                        AddPatientToDoctor(nummaster.id.ToString(), numslave.id.ToString(), out Count, Count);
                    }
                    else
                    {
                        AddingErrors.Add(PairErr);
                    }
                }
            }
            else
            {
                CommonErrorMSG += "HaveNoCorrectData";
            }
        }
        public void UpdateData()
		{
			// When no pairs were given, nothing is sent and URresult stays null.
			if (CommonErrorMSG == "")
			{
				ULinkDP.UMKBRequest(Consts.UriModelling);
			}
			// Pair errors are appended to the result's alerts after the send, whether or not any
			// pair succeeded.
			foreach(string i  in AddingErrors)
			{
				ULinkDP.URresult.Alerts.Add(new UAlert { title = "ErrorDataContent", message = i });
			}
		}
		public void AddPatientToDoctor(string DocID, string PatID, out int OutCount, int Count = 1)
		{
			// Builds an add-mode field linking doctor DocID to patient PatID under the
			// doctor–patient link type. Count is passed both by value and by ref, and the ref
			// value after construction is handed back through OutCount.
			UMKB_Field doctor_pat = new UMKB_Field(DocID, UMaEnt.UDoctor.ValueLib.ToString(), PatID, UMaEnt.UPatient.ValueLib.ToString(), Count, ref Count, ULink.UDocPat.ValueLib, ULink.UDocPat.level, "0","bel", "add", 0);
			doctor_pat.mode = 1;
			ULinkDP.modeling.Add(doctor_pat);
			OutCount = Count;
		}

		/// <summary>
		/// The lower four digits are the library. Example: 450120 gives lib 120 and id 45.
		/// </summary>
		public Libid GetLibIDNew(ulong BID)
		{
			ushort _lib = (ushort)(BID % 10000);
			uint _id = (uint)((BID - _lib) / 10000);

			return new Libid() { id = _id, lib = _lib };
		}

		/// <summary>
		/// The lower seven digits are the id and the rest is the library. Example: 1200000045 gives
		/// id 45 and lib 120.
		/// </summary>
		public Libid GetLibID(ulong BID)
		{

			uint _id = (uint)(BID % 10000000);
			ushort _lib = (ushort)((BID - _id) / 10000000);

			return new Libid() { id = _id, lib = _lib };
		}
	}
}
