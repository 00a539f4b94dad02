/*
 * Entry point that picks a job from the first command-line argument and passes the remaining
 * arguments, by position, to the matching ChromeAutomation method. An unknown command prints an
 * error and waits for a key before exiting.
 */
using System;

namespace Chromeapp
{
    class Program
    {
        static void Main(string[] args)
        {
            ChromeAutomation obj = new ChromeAutomation();

            // args[0] must be present. Each branch reads fixed indexes, so supplying fewer
            // arguments than its comment lists throws IndexOutOfRangeException.
            if (args[0].Equals("download"))
            {
                // mandatory arguments "profilepath chromepath auth user pass dob financialyear destpath ackpath rcptpath pdfflag"
                obj.conn_download(args[1], args[2], args[3], args[4], args[5], args[6], args[7], args[8], args[9], args[10], args[11]);
            }
            else if (args[0].Equals("upload"))
            {
                // mandatory arguments "chromepath auth user pass dob returntype financialyear filepathxml(eg:'a:\abc\h\88.xml')"
                obj.conn_upload(args[1], args[2], args[3], args[4], args[5], args[6], args[7], args[8]);
            }
            else if (args[0].Equals("upload3cd"))
            {
                // mandatory arguments "chromepath auth user pass dob fname panassessee panca fyear filepathxml"
                obj.conn_upload3cd(args[1], args[2], args[3], args[4], args[5], args[6], args[7], args[8],args[9],args[10]);
            }
            else
            {
                // Reached for any first argument other than download, upload or upload3cd.
                Console.Write("Error!!!");
                Console.ReadKey();
                Environment.Exit(1);
            }

        }


    }
}
