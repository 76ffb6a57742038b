// Stand-in for the Aspose.Email message classes (Aspose.Email needs a paid licence and is not
// fetched here). A message is read from its element in the stand-in's store file (see
// PersonalStorage.cs); Save writes an Outlook message file through MsgKit, or an EML file
// through MimeKit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Aspose.Email.Mail
{
    public class SaveOptions
    {
        public static readonly SaveOptions DefaultEml = new SaveOptions();

        private SaveOptions() { }
    }
}

namespace Aspose.Email.Outlook
{
    public enum BodyContentType { PlainText, Html, Rtf }

    public enum MapiRecipientType { MAPI_TO = 1, MAPI_CC = 2, MAPI_BCC = 3 }

    public class MapiRecipient
    {
        public string DisplayName { get; set; } = "";
        public string EmailAddress { get; set; } = "";
        public MapiRecipientType RecipientType { get; set; } = MapiRecipientType.MAPI_TO;
    }

    public class MapiAttachment
    {
        public string FileName { get; set; } = "";
        public byte[] BinaryData { get; set; } = new byte[0];
    }

    public class MapiMessage
    {
        internal readonly XElement Element;

        internal MapiMessage(XElement element)
        {
            Element = element;
            StoreXml.Fill(this, element);
            Recipients = element.Elements("recipient").Select(r => StoreXml.Fill(new MapiRecipient(), r)).ToList();
            Attachments = element.Elements("attachment").Select(a => StoreXml.Fill(new MapiAttachment(), a)).ToList();
        }

        public string MessageClass { get; set; } = "IPM.Note";
        public string Subject { get; set; } = "";
        public string SenderName { get; set; } = "";
        public string SenderEmailAddress { get; set; } = "";
        public DateTime DeliveryTime { get; set; }
        public BodyContentType BodyType { get; set; }
        public string Body { get; set; } = "";
        public string BodyHtml { get; set; } = "";
        public string BodyRtf { get; set; } = "";
        /// <summary>The message's transport headers as text.</summary>
        public string Headers { get; set; } = "";
        public List<MapiRecipient> Recipients { get; private set; }
        public List<MapiAttachment> Attachments { get; private set; }

        /// <summary>A MapiContact for IPM.Contact, a MapiCalendar for IPM.Appointment, else this message.</summary>
        public object ToMapiMessageItem()
        {
            if (MessageClass.ToLower().Contains("ipm.contact"))
                return StoreXml.Fill(new MapiContact(), Element);
            if (MessageClass.ToLower().Contains("ipm.appointment"))
                return StoreXml.Fill(new MapiCalendar(), Element);
            return this;
        }

        /// <summary>Writes the message as an Outlook message file.</summary>
        public void Save(string path)
        {
            using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender(SenderEmailAddress, SenderName), Subject))
            using (FileStream file = File.Create(path))
            {
                foreach (MapiRecipient r in Recipients)
                    email.Recipients.AddRecipient(r.EmailAddress, r.DisplayName, MsgKit.Enums.AddressType.Smtp, (MsgKit.Enums.RecipientType)r.RecipientType);
                email.BodyText = Body;
                if (BodyHtml != "") email.BodyHtml = BodyHtml;
                email.SentOn = DeliveryTime;
                foreach (MapiAttachment a in Attachments)
                    email.Attachments.Add(new MemoryStream(a.BinaryData), a.FileName);
                email.Save(file);
            }
        }

        /// <summary>Writes the message as an EML file.</summary>
        public void Save(string path, Aspose.Email.Mail.SaveOptions options)
        {
            MimeKit.MimeMessage eml = new MimeKit.MimeMessage();
            eml.From.Add(new MimeKit.MailboxAddress(SenderName, SenderEmailAddress));
            MimeKit.InternetAddressList[] lists = { null, eml.To, eml.Cc, eml.Bcc };
            foreach (MapiRecipient r in Recipients)
                lists[(int)r.RecipientType].Add(new MimeKit.MailboxAddress(r.DisplayName, r.EmailAddress));
            eml.Subject = Subject;
            eml.Date = DeliveryTime;
            MimeKit.BodyBuilder body = new MimeKit.BodyBuilder();
            if (Body != "") body.TextBody = Body;
            if (BodyHtml != "") body.HtmlBody = BodyHtml;
            foreach (MapiAttachment a in Attachments)
                body.Attachments.Add(a.FileName, a.BinaryData);
            eml.Body = body.ToMessageBody();
            using (FileStream file = File.Create(path))
                eml.WriteTo(file);
        }
    }

    public class MapiCalendar
    {
        public string Subject { get; set; } = "";
        public string Location { get; set; } = "";
        public string Body { get; set; } = "";
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class MapiContact
    {
        public string Body { get; set; } = "";
        public ContactNameInfo NameInfo { get; } = new ContactNameInfo();
        public ContactProfessionalInfo ProfessionalInfo { get; } = new ContactProfessionalInfo();
        public ContactPersonalInfo PersonalInfo { get; } = new ContactPersonalInfo();
        public ContactTelephones Telephones { get; } = new ContactTelephones();
        public ContactElectronicAddresses ElectronicAddresses { get; } = new ContactElectronicAddresses();
        public ContactPhysicalAddresses PhysicalAddresses { get; } = new ContactPhysicalAddresses();
    }

    public class ContactNameInfo
    {
        public string Nickname { get; set; } = "";
        public string GivenName { get; set; } = "";
        public string MiddleName { get; set; } = "";
        public string Surname { get; set; } = "";
        public string Initials { get; set; } = "";
        public string DisplayName { get; set; } = "";
    }

    public class ContactProfessionalInfo
    {
        public string CompanyName { get; set; } = "";
        public string Title { get; set; } = "";
        public string DepartmentName { get; set; } = "";
        public string OfficeLocation { get; set; } = "";
        public string Assistant { get; set; } = "";
        public string ManagerName { get; set; } = "";
    }

    public class ContactPersonalInfo
    {
        public string SpouseName { get; set; } = "";
        public string Children { get; set; } = "";
        public string PersonalHomePage { get; set; } = "";
    }

    public class ContactTelephones
    {
        public string OtherTelephoneNumber { get; set; } = "";
        public string CarTelephoneNumber { get; set; } = "";
        public string CompanyMainTelephoneNumber { get; set; } = "";
        public string DefaultTelephoneNumber { get; set; } = "";
    }

    public class ContactElectronicAddresses
    {
        public ContactElectronicAddress Email1 { get; } = new ContactElectronicAddress();
        public ContactElectronicAddress Email2 { get; } = new ContactElectronicAddress();
        public ContactElectronicAddress Email3 { get; } = new ContactElectronicAddress();
        public ContactElectronicAddress BusinessFax { get; } = new ContactElectronicAddress();
        public ContactElectronicAddress HomeFax { get; } = new ContactElectronicAddress();
    }

    /// <summary>An e-mail address (EmailAddress) or a fax number (FaxNumber).</summary>
    public class ContactElectronicAddress
    {
        public string EmailAddress { get; set; } = "";
        public string FaxNumber { get; set; } = "";
    }

    public class ContactPhysicalAddresses
    {
        public ContactPhysicalAddress WorkAddress { get; } = new ContactPhysicalAddress();
        public ContactPhysicalAddress HomeAddress { get; } = new ContactPhysicalAddress();
    }

    public class ContactPhysicalAddress
    {
        public string Address { get; set; } = "";
        public string Street { get; set; } = "";
        public string City { get; set; } = "";
        public string StateOrProvince { get; set; } = "";
        public string PostalCode { get; set; } = "";
        public string Country { get; set; } = "";
        public string CountryCode { get; set; } = "";
    }
}
