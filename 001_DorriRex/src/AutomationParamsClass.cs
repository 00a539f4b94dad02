/*
 * The values the signature form passes on to the automation that follows the signing: login, PAN,
 * date of birth, files and browser.
 */
namespace DorriRex
{
    public class AutomationParamsClass
    {
        public string UserId { get; set; }
        public string Password { get; set; }
        public string Pan { get; set; }
        public string Dob { get; set; }
        public string InputFile { get; set; }
        public string OutputFile { get; set; }
        public string ParamsFile { get; set; }
        public string Browser { get; set; }
    }
}
