// Replaces the report server's wsMailService: mail and SMS are queued in the server store's Outbox folder
// (a message file plus a copy of the attachment); nothing is sent off the machine.
using System;
using System.Data;
using System.IO;
using SystemClass;

namespace wsTrekkerWinServices
{
    public partial class wsMailService
    {
        /// <summary>Queues a scheduled report's mail (type 'E', to an e-mail address) or SMS (type 'S', to a mobile number).</summary>
        public void wsMailScheduleForRpt(string attachmentPath, long scheduleId, string emailOrMobile, string message, DateTime startDate, char messageType,
            long FKPartyID, char partyFlag, string machineName)
        {
            Queue(messageType, emailOrMobile, "", message, attachmentPath, scheduleId, startDate, FKPartyID, partyFlag, machineName);
        }

        /// <summary>Queues a mail with an optional attachment, as the mail dialog sends it.</summary>
        public void wsSendMail(string to, string subject, string body, string attachmentPath)
        {
            Queue('E', to, subject, body, attachmentPath, 0, DateTime.Now, 0, ' ', Environment.MachineName);
        }

        private static void Queue(char messageType, string to, string subject, string body, string attachmentPath, long scheduleId, DateTime startDate,
            long FKPartyID, char partyFlag, string machineName)
        {
            lock (ServerStore.Sync)
            {
                string lvOutbox = Path.Combine(ServerStore.Folder, "Outbox");
                Directory.CreateDirectory(lvOutbox);
                string lvId = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
                string lvAttachment = "";
                // The forms build Windows paths (dir\BRIRONEXTemp\x.xls); on this machine they are tried with / too.
                string lvSource = string.IsNullOrEmpty(attachmentPath) ? "" : File.Exists(attachmentPath) ? attachmentPath : attachmentPath.Replace('\\', '/');
                if (lvSource != "" && File.Exists(lvSource))
                {
                    lvAttachment = lvId + "_" + Path.GetFileName(lvSource.Replace('\\', '/'));
                    File.Copy(lvSource, Path.Combine(lvOutbox, lvAttachment));
                }
                DataTable lvMessage = ServerStore.NewTable("MessageType", "SendTo", "Subject", "Message", "Attachment", "AttachmentSource", "ScheduleID",
                    "StartDate", "FKPartyID", "PartyFlag", "MachineName", "FKUserID", "QueuedOn");
                lvMessage.TableName = "MailMessage";
                lvMessage.Rows.Add(messageType.ToString(), to ?? "", subject ?? "", body ?? "", lvAttachment, attachmentPath ?? "", scheduleId.ToString(),
                    startDate.ToString("s"), FKPartyID.ToString(), partyFlag.ToString().Trim(), machineName ?? "", General.gblstrUserID, DateTime.Now.ToString("s"));
                DataSet lvDs = ServerStore.AsDataSet(lvMessage);
                lvDs.DataSetName = "OutboxMessage";
                lvDs.WriteXml(Path.Combine(lvOutbox, lvId + ".xml"), XmlWriteMode.WriteSchema);
            }
        }
    }
}
