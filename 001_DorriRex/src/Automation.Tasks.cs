/*
 * The task dispatcher: checks the marker, starts the browser and runs the task it is given.
 */
using System;

namespace DorriRex
{
    partial class Automation
    {
        public Automation(string p, string task, string browser, string paramFile)
        {
            throw new NotImplementedException("Automation task is not written yet");
        }
    }
}
