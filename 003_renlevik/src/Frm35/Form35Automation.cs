/*
 * The filing step that Save & Automate hands a saved appeal to. No code for that step exists in
 * the project, so Automate takes the appeal and does nothing with it; only the save runs.
 */
using renlevik.Form35DAL;

namespace renlevik.Frm35
{
    public class Form35Automation
    {
        /// <summary>
        /// Does nothing: the filing step is left out of this build.
        /// </summary>
        public void Automate(AppealInformation appealInformation)
        {
        }
    }
}
