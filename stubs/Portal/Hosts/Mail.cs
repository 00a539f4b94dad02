// Part of the portal stand-in: the mail servers SendMail reaches (smtp.gmail.com, smtp.mail.yahoo.com,
// smtp.live.com on 587). A small SMTP listener: EHLO, STARTTLS with the stand-in's certificate,
// AUTH LOGIN or PLAIN (every user has the password Eportal.Password), MAIL, RCPT, DATA, QUIT.
// Each accepted message is kept whole as PORTAL_RECORD/mail/<n>.eml and logged as
// "SMTP mail <n> helo=... user=... from=... to=... size=...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.AspNetCore.Builder;

namespace Portal.Hosts
{
    public class Mail : IHostRoutes
    {
        public string[] Hosts => new[] { "smtp.gmail.com", "smtp.mail.yahoo.com", "smtp.live.com" };

        static int _count;
        readonly string _certFile = Environment.GetEnvironmentVariable("PORTAL_CERT"), _keyFile = Environment.GetEnvironmentVariable("PORTAL_KEY");

        public void Map(WebApplication app)
        {
            var listener = new TcpListener(IPAddress.Any, 587);
            listener.Start();
            // plain blocking sockets: the TLS part reads and writes the socket's descriptor itself
            new Thread(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                var r = new StreamReader(stream, Encoding.ASCII);
                var w = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                string host = null, user = null, from = null;
                var to = new List<string>();
                bool tls = false, authed = false;
                try
                {
                    // The greeting always names Hosts[0], so a client that reached
                    // smtp.mail.yahoo.com or smtp.live.com is still greeted as smtp.gmail.com,
                    // where each real server gives its own name.
                    w.WriteLine("220 " + Hosts[0] + " ESMTP ready");
                    string line;
                    while ((line = r.ReadLine()) != null)
                    {
                        var cmd = line.Split(' ')[0].ToUpperInvariant();
                        var arg = line.Length > cmd.Length ? line.Substring(cmd.Length + 1) : "";
                        switch (cmd)
                        {
                            case "EHLO":
                            case "HELO":
                                // HELO gets the same multi-line reply as EHLO here, where RFC 5321
                                // answers HELO with a single 250 line. The host also survives
                                // STARTTLS, where RFC 3207 has the server discard what it learned
                                // before the handshake.
                                host = arg;
                                w.WriteLine(tls ? "250-smtp stand-in\r\n250-AUTH LOGIN PLAIN\r\n250 8BITMIME" : "250-smtp stand-in\r\n250 STARTTLS");
                                break;
                            case "STARTTLS":
                                w.WriteLine("220 Ready to start TLS");
                                stream = new LegacyTls(client.Client, _certFile, _keyFile);
                                r = new StreamReader(stream, Encoding.ASCII);
                                w = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                                tls = true;
                                break;
                            case "AUTH":
                                string pass;
                                if (arg.StartsWith("PLAIN", StringComparison.OrdinalIgnoreCase))
                                {
                                    var b64 = arg.Length > 6 ? arg.Substring(6) : null;
                                    if (b64 == null) { w.WriteLine("334 "); b64 = r.ReadLine(); }
                                    var parts = Encoding.UTF8.GetString(Convert.FromBase64String(b64)).Split('\0');
                                    user = parts[1];
                                    pass = parts[2];
                                }
                                else
                                {
                                    w.WriteLine("334 VXNlcm5hbWU6");
                                    user = Encoding.UTF8.GetString(Convert.FromBase64String(r.ReadLine()));
                                    w.WriteLine("334 UGFzc3dvcmQ6");
                                    pass = Encoding.UTF8.GetString(Convert.FromBase64String(r.ReadLine()));
                                }
                                // Before STARTTLS even the right password gets the 535 reply here,
                                // where Gmail answers AUTH on a plain connection by asking for
                                // STARTTLS first. After TLS, any user name passes with the one
                                // shared password.
                                authed = tls && pass == Eportal.Password;
                                if (!authed) Record.Log("SMTP auth rejected user=" + user);
                                w.WriteLine(authed ? "235 2.7.0 Accepted" : "535 5.7.8 Username and Password not accepted");
                                break;
                            case "MAIL":
                                if (!authed) { w.WriteLine("530 5.7.0 Authentication Required"); break; }
                                from = Address(arg);
                                to.Clear();
                                w.WriteLine("250 OK");
                                break;
                            case "RCPT":
                                // RCPT is taken without authentication, without a prior MAIL and
                                // with no check of the address, where RFC 5321 answers commands
                                // sent out of order with 503.
                                to.Add(Address(arg));
                                w.WriteLine("250 OK");
                                break;
                            // DATA is stored even when no MAIL, RCPT or successful AUTH came
                            // first, where real servers refuse it in that case.
                            case "DATA":
                                w.WriteLine("354 Go ahead");
                                var sb = new StringBuilder();
                                while ((line = r.ReadLine()) != null && line != ".")
                                    sb.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                                var n = Interlocked.Increment(ref _count);
                                var dir = Path.Combine(Record.Folder, "mail");
                                Directory.CreateDirectory(dir);
                                File.WriteAllText(Path.Combine(dir, n + ".eml"), sb.ToString());
                                Record.Log("SMTP mail " + n + " helo=" + host + " user=" + user + " from=" + from + " to=" + string.Join(",", to) + " size=" + sb.Length);
                                w.WriteLine("250 OK " + n);
                                break;
                            case "RSET":
                            // RSET answers OK but keeps from and to as they were, where RFC 5321
                            // has it drop the sender and recipients of the current mail.
                            case "NOOP":
                                w.WriteLine("250 OK");
                                break;
                            case "QUIT":
                                w.WriteLine("221 Bye");
                                return;
                            default:
                                w.WriteLine("502 Command not implemented");
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Record.Log("SMTP error " + ex.Message);
                }
                finally
                {
                    stream.Dispose();
                }
            }
        }

        static string Address(string arg)
        {
            int a = arg.IndexOf('<'), b = arg.IndexOf('>');
            return a >= 0 && b > a ? arg.Substring(a + 1, b - a - 1) : arg;
        }
    }

    // The TLS side of STARTTLS, through the machine's OpenSSL directly: Mono's SmtpClient offers
    // TLS 1.0 only, which .NET's SslStream cannot accept under the machine's OpenSSL settings
    // (MinProtocol TLSv1.2, SECLEVEL=2); here the context is opened for TLS 1.0 and up.
    sealed class LegacyTls : Stream
    {
        const string Ssl = "libssl.so.3";
        [DllImport(Ssl)] static extern IntPtr TLS_server_method();
        [DllImport(Ssl)] static extern IntPtr SSL_CTX_new(IntPtr method);
        [DllImport(Ssl)] static extern long SSL_CTX_ctrl(IntPtr ctx, int cmd, long larg, IntPtr parg);
        [DllImport(Ssl)] static extern void SSL_CTX_set_security_level(IntPtr ctx, int level);
        [DllImport(Ssl)] static extern int SSL_CTX_set_cipher_list(IntPtr ctx, string list);
        [DllImport(Ssl)] static extern int SSL_CTX_use_certificate_chain_file(IntPtr ctx, string file);
        [DllImport(Ssl)] static extern int SSL_CTX_use_PrivateKey_file(IntPtr ctx, string file, int type);
        [DllImport(Ssl)] static extern void SSL_CTX_free(IntPtr ctx);
        [DllImport(Ssl)] static extern IntPtr SSL_new(IntPtr ctx);
        [DllImport(Ssl)] static extern int SSL_set_fd(IntPtr ssl, int fd);
        [DllImport(Ssl)] static extern int SSL_accept(IntPtr ssl);
        [DllImport(Ssl)] static extern int SSL_read(IntPtr ssl, byte[] buf, int num);
        [DllImport(Ssl)] static extern int SSL_write(IntPtr ssl, byte[] buf, int num);
        [DllImport(Ssl)] static extern int SSL_shutdown(IntPtr ssl);
        [DllImport(Ssl)] static extern void SSL_free(IntPtr ssl);

        const int SetMinProtoVersion = 123, Tls1Version = 0x0301, FiletypePem = 1;
        IntPtr _ctx, _ssl;

        public LegacyTls(Socket socket, string certFile, string keyFile)
        {
            socket.Blocking = true;
            _ctx = SSL_CTX_new(TLS_server_method());
            SSL_CTX_ctrl(_ctx, SetMinProtoVersion, Tls1Version, IntPtr.Zero);
            SSL_CTX_set_security_level(_ctx, 0);
            SSL_CTX_set_cipher_list(_ctx, "DEFAULT:@SECLEVEL=0");
            if (SSL_CTX_use_certificate_chain_file(_ctx, certFile) != 1 || SSL_CTX_use_PrivateKey_file(_ctx, keyFile, FiletypePem) != 1)
                throw new IOException("TLS: certificate not loaded");
            _ssl = SSL_new(_ctx);
            SSL_set_fd(_ssl, (int)socket.Handle);
            if (SSL_accept(_ssl) != 1) throw new IOException("TLS handshake failed");
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var b = new byte[count];
            var n = SSL_read(_ssl, b, count);
            if (n <= 0) return 0;
            Array.Copy(b, 0, buffer, offset, n);
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            var b = new byte[count];
            Array.Copy(buffer, offset, b, 0, count);
            if (count > 0 && SSL_write(_ssl, b, count) <= 0) throw new IOException("TLS write failed");
        }

        protected override void Dispose(bool disposing)
        {
            if (_ssl != IntPtr.Zero) { SSL_shutdown(_ssl); SSL_free(_ssl); _ssl = IntPtr.Zero; }
            if (_ctx != IntPtr.Zero) { SSL_CTX_free(_ctx); _ctx = IntPtr.Zero; }
            base.Dispose(disposing);
        }

        public override void Flush() { }
        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
