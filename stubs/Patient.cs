// Stand-in of EMCCore's Patient model: only the members that src/ uses.
namespace EMCCore.Models.Patient
{
    public class Patient
    {
        public string id { get; set; }
        public string name { get; set; }
        public string fio { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string patronymic { get; set; }
        public string email { get; set; }
        public string snils { get; set; }
        /// <summary>Milliseconds since the Unix epoch.</summary>
        public long? birthdate { get; set; }
    }
}
