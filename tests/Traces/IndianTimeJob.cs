// A DorriRex job run as its users run it, on Indian time; the texts of the boxes the job shows come
// into its output through Mono's trace of MessageBox.Show.
using System;

namespace Tests.Traces
{
    public abstract class IndianTimeJob : IDisposable
    {
        readonly string _oldTz = Environment.GetEnvironmentVariable("TZ");
        readonly string _oldOptions = Environment.GetEnvironmentVariable("MONO_ENV_OPTIONS");

        protected IndianTimeJob()
        {
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", "--debug --trace=M:System.Windows.Forms.MessageBox:Show");   // the boxes' texts in the output
        }

        public virtual void Dispose()
        {
            Environment.SetEnvironmentVariable("TZ", _oldTz);
            Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", _oldOptions);
        }
    }
}
