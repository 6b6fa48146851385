/*
 * Settings holder whose properties start with defaults, so a new instance works before any values
 * are loaded into it.
 */
namespace Obsalin
{
    public class AppSettings
    {
        /// <summary>
        /// E164, RFC3966, International, Original
        /// </summary>
        public string PhoneFormat { get; set; } = "E164";
        /// <summary>
        /// The default lists two comma-separated entries, one with and one without the plus sign.
        /// </summary>
        public string FilterPhoneInitial { get; set; } = "+84,84";
        public string Username { get; set; }
        public string Password { get; set; }

        public bool IsSaveOnlyHasPhone { get; set; }
        /// <summary>
        /// Each Min and Max pair defaults to 1 and 5; nothing here enforces that Min stays at or
        /// below Max.
        /// </summary>
        public int IntervalListMin { get; set; } = 1;
        public int IntervalListMax { get; set; } = 5;
        public int IntervalNextPageMin { get; set; } = 1;
        public int IntervalNextPageMax { get; set; } = 5;
        public int IntervalDetailMin { get; set; } = 1;
        public int IntervalDetailMax { get; set; } = 5;
        public string FilterUrls { get; set; } = "";
    }
}
