/*
 * Builds a patient's display name: last, first and middle names joined by spaces, then a `|`, the
 * birth date as dd_MM_yyyy, another `|`, and the email.
 */
using EMCCore.Models.Patient;
using SMCommonUtils;
using System;

namespace EMCUMKBMethods
{
    public static class EMCUtils
    {
        /// <summary>
        /// для патиентов переименование делает имя склейкой через пробелы ФИО и дата рождения через |, в качестве разделителя.
        /// </summary>
        public static string MakeName(Patient Pat)
        {

            DateTime DBirthday = new DateTime();
            // Besides returning the string, this overwrites Pat.name. Example: names L, F and P
            // with email e give "L F P|05_03_1990|e"; with no birth date the date slot is empty,
            // giving "L F P||e".
            if (Pat.birthdate != null) {
                DBirthday = Converter.Int64ToDateTime((long)Pat.birthdate);
                Pat.name = Pat.lastname + " " + Pat.firstname + " " + Pat.patronymic + "|" + DBirthday.ToString("dd_MM_yyyy")+ "|"+ Pat.email;
            }
            else
            {
                Pat.name = Pat.lastname + " " + Pat.firstname + " " + Pat.patronymic + "|" + "" + "|"+Pat.email; 
            }
            return Pat.name;
        }


        /// <summary>
        /// The first argument is placed first in the output, whereas the Patient overload starts
        /// with the last name; this overload always fills the date slot.
        /// </summary>
        public static string MakeName(string firstname, string secondname, string patronymic, DateTime bdate, string email)
        {
           return  firstname + " " + secondname+" " + patronymic + "|" + bdate.ToString("dd_MM_yyyy")+ "|"+ email;
        }



    }
}
