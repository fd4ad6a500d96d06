using UMKBNeedStuff;

namespace EMCUMKBMethods
{
    /// <summary>
    /// Returned by UPatientRegister; patId stays null unless the modelling log holds a lib 119
    /// entry.
    /// </summary>
    public class ResponseCrPatient
    {
        public Alert alert { get; set; }

       /// <summary>
       /// В реальность здесь будет наихудшим вариантом успеха новый id. 
       /// </summary>
        public string patId { get; set; }
    }
}
