// Stand-in of UMKBNeedStuff: only the members that src/ uses.
namespace UMKBNeedStuff
{
    public class Alert
    {
        /// <summary>200 after Ok(), 400 after BadRequest().</summary>
        public int code { get; set; }
        public string message { get; set; }

        public void Ok()
        {
            code = 200;
        }

        public void BadRequest(string text)
        {
            code = 400;
            message = text;
        }
    }

    public class UAlert
    {
        public string title { get; set; }
        public string message { get; set; }
    }

    public class UError { }

    public static class Consts
    {
        // Keys of the stand-in core's bases (see ModellingCore); nothing is sent over a network.
        public const string UriModelling = "http://localhost/umkb/modelling";
        public const string UriModellingDev = "http://localhost/umkb/modelling-dev";
    }
}

namespace UMKBNeedStuff.DataContainer.Billing
{
    public class Permit { }
}
