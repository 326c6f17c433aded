// Stands in for the Windows Simple MAPI mail popup (MAPISendMail), which Mono does not have:
// the message is written as an .eml file and handed to the desktop's mail program.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;

namespace FenvoBex.TruNav.Client
{
    public class Mapi
    {
        private readonly List<string> _attachments = new List<string>();
        private string _lastError = string.Empty;

        public void AddAttachment(string filepath)
        {
            _attachments.Add(filepath);
        }

        /// <summary>
        /// Returns 0 when the message was handed on, otherwise a non-zero code (see GetLastError).
        /// </summary>
        public int SendMailPopup(string subject, string body)
        {
            try
            {
                string folder = Path.Combine(Path.GetTempPath(), "TruNavMail");
                Directory.CreateDirectory(folder);
                using (MailMessage message = new MailMessage("user@localhost", "recipient@localhost", subject, body))
                {
                    foreach (string attachment in _attachments)
                        message.Attachments.Add(new Attachment(attachment));
                    SmtpClient client = new SmtpClient("localhost")
                    {
                        DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory,
                        PickupDirectoryLocation = folder
                    };
                    client.Send(message);
                }
                string[] files = Directory.GetFiles(folder, "*.eml");
                Array.Sort(files, (a, b) => File.GetLastWriteTime(a).CompareTo(File.GetLastWriteTime(b)));
                Process.Start(files[files.Length - 1]);
                return 0;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return 2;
            }
        }

        public string GetLastError()
        {
            return _lastError;
        }
    }
}
