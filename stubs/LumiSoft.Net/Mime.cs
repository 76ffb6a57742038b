// Replacement for LumiSoft.Net's Mime classes, which are not served here: the members that the
// dialog calls, handing the MIME writing to MimeKit. Only what the caller sets is carried.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumiSoft.Net.Mime
{
    public enum MediaType_enum { Multipart_mixed, Application_octet_stream, Text_plain, Text_html }

    public enum ContentDisposition_enum { Attachment, Inline }

    public enum ContentTransferEncoding_enum { Base64, QuotedPrintable }

    public class Mime
    {
        public MimeEntity MainEntity { get; } = new MimeEntity();

        /// <summary>Writes the whole entity tree as one MIME message.</summary>
        public void ToFile(string path)
        {
            MimeKit.MimeMessage message = new MimeKit.MimeMessage();
            MimeEntity main = MainEntity;
            Copy(main.From, message.From);
            Copy(main.To, message.To);
            Copy(main.Cc, message.Cc);
            Copy(main.Bcc, message.Bcc);
            if (main.Date.HasValue) message.Date = main.Date.Value;
            if (main.Subject != null) message.Subject = main.Subject;
            message.Body = main.ToMimeKit();
            using (FileStream file = File.Create(path))
                message.WriteTo(file);
        }

        private static void Copy(AddressList from, MimeKit.InternetAddressList to)
        {
            foreach (MailboxAddress a in from ?? new AddressList())
                to.Add(new MimeKit.MailboxAddress(a.DisplayName, a.Address));
        }
    }

    public class MimeEntity
    {
        private static readonly string[] mediaTypes = { "multipart/mixed", "application/octet-stream", "text/plain", "text/html" };
        private byte[] data = new byte[0];

        public AddressList To { get; set; }
        public AddressList From { get; set; }
        public AddressList Cc { get; set; }
        public AddressList Bcc { get; set; }
        public DateTime? Date { get; set; }
        public string Subject { get; set; }
        public MediaType_enum? ContentType { get; set; }
        public ContentDisposition_enum? ContentDisposition { get; set; }
        public ContentTransferEncoding_enum? ContentTransferEncoding { get; set; }
        public string ContentDisposition_FileName { get; set; }
        public MimeEntityCollection ChildEntities { get; } = new MimeEntityCollection();

        public string DataText
        {
            get { return Encoding.UTF8.GetString(data); }
            set { data = Encoding.UTF8.GetBytes(value); }
        }

        public void DataFromFile(string path)
        {
            data = File.ReadAllBytes(path);
        }

        internal MimeKit.MimeEntity ToMimeKit()
        {
            string mediaType = mediaTypes[(int)(ContentType ?? MediaType_enum.Text_plain)];
            if (ContentType == MediaType_enum.Multipart_mixed)
            {
                MimeKit.Multipart multipart = new MimeKit.Multipart("mixed");
                foreach (MimeEntity child in ChildEntities)
                    multipart.Add(child.ToMimeKit());
                return multipart;
            }
            MimeKit.MimePart part = new MimeKit.MimePart(mediaType);
            if (mediaType.StartsWith("text/")) part.ContentType.Charset = "utf-8";
            part.Content = new MimeKit.MimeContent(new MemoryStream(data));
            if (ContentDisposition.HasValue)
                part.ContentDisposition = new MimeKit.ContentDisposition(ContentDisposition == ContentDisposition_enum.Attachment ? "attachment" : "inline");
            if (ContentDisposition_FileName != null) part.FileName = ContentDisposition_FileName;
            if (ContentTransferEncoding.HasValue)
                part.ContentTransferEncoding = ContentTransferEncoding == ContentTransferEncoding_enum.Base64 ? MimeKit.ContentEncoding.Base64 : MimeKit.ContentEncoding.QuotedPrintable;
            return part;
        }
    }

    public class MimeEntityCollection : List<MimeEntity>
    {
        /// <summary>Adds a new child entity and returns it.</summary>
        public MimeEntity Add()
        {
            MimeEntity entity = new MimeEntity();
            base.Add(entity);
            return entity;
        }
    }

    public class AddressList : List<MailboxAddress> { }

    public class MailboxAddress
    {
        public MailboxAddress(string address) : this("", address) { }

        public MailboxAddress(string displayName, string address)
        {
            DisplayName = displayName;
            Address = address;
        }

        public string DisplayName { get; private set; }
        public string Address { get; private set; }
    }
}
