/*
 * Sends one email through a Gmail, Yahoo or Hotmail SMTP host. The provider name picks the host,
 * the body is read whole from a text file, and those attachment paths that exist are added before
 * sending. A message box then reports success, or the failing step as tracked in loc. In every
 * case the process exits afterwards, so this call must come last.
 */
using System;

namespace DorriRex
{
    class MailHelpers
    {
        internal void SendMail(string server, string username, string password, string to, string subject, string bodyPath, string attachmentPath)
        {
            
            // loc is updated before each step, so the catch can name the step that threw.
            string loc = "";
            int exitCode = 0;
            try
            {
                string Mserver = "";
                loc = "Select Server";
                // The match ignores case. An unknown name shows a box and exits with code 0 before
                // any connection is made.
                switch (server.ToLower())
                {
                    case "gmail":
                        Mserver = "smtp.gmail.com";
                        break;
                    case "yahoo":
                        Mserver = "smtp.mail.yahoo.com";
                        break;
                    case "hotmail":
                        Mserver = "smtp.live.com";
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("Invalid Mail Server");
                        Environment.Exit(0);
                        break;
                }

                loc = "Cred Setting";
                // Port 587 is used with EnableSsl, and the username serves as both the login and
                // the sender address.
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient(Mserver, 587)
                {
                    Credentials = new System.Net.NetworkCredential(username, password),
                    EnableSsl = true,
                };

                loc = "Reading Body file";
                // A missing body file throws here and is reported as "Reading Body file".
                System.IO.StreamReader body = new System.IO.StreamReader(bodyPath);
                string content = body.ReadToEnd();
                body.Close();

                loc = "Setting Mail Object";
                System.Net.Mail.MailMessage mgs = new System.Net.Mail.MailMessage(username, to)
                {
                    Subject = subject,
                    Body = content
                };

                loc = "Attaching Files";
                // For "a.pdf;;b.xls" the split yields three entries, and the empty one fails
                // File.Exists. Any path that does not exist is skipped without notice.
                var att = attachmentPath.Split(';');
                if (att.Length > 0)
                {
                    for (int i = 0; i < att.Length; i++)
                    {
                        // Attachments are numbered from 1, so a failure reads, for example,
                        // "Attaching File2".
                        loc = "Attaching File" + (i + 1);
                        if (System.IO.File.Exists(att[i]))
                        {
                            mgs.Attachments.Add(new System.Net.Mail.Attachment(att[i]));
                        }
                    }
                }



                loc = "Sending Mail";
                smtp.Send(mgs);

                System.Windows.Forms.MessageBox.Show("Mail has been Sent Successfully ! ! !", "Success Message", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None, System.Windows.Forms.MessageBoxDefaultButton.Button1, (System.Windows.Forms.MessageBoxOptions)0x40000);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Error in sending mail: Loc-" + loc + "   " + ex.Message);
                exitCode = 1;

            }
            finally
            {
                // Runs after both success and error; success ends with exit code 0 and an error
                // with a non-zero code.
                Environment.Exit(exitCode);
            }
        }
    }
}
