// Stand-in for the Aspose.Email store classes (Aspose.Email needs a paid licence and is not
// fetched here). No served package reads or writes OST/PST files, so the store is a plain XML
// file of this stand-in's own:
//   <store name="display name">
//     <folder name="Top of Personal Folders">          the root folder
//       <folder name="Inbox" class="IPF.Note">          folders nest at any depth
//         <message MessageClass="IPM.Note" Subject=".." SenderName=".." SenderEmailAddress=".."
//                  DeliveryTime="2026-01-02T10:00:00" BodyType="Html|PlainText|Rtf">
//           <Body>..</Body> <BodyHtml>..</BodyHtml> <BodyRtf>..</BodyRtf> <Headers>..</Headers>
//           <recipient DisplayName=".." EmailAddress=".." RecipientType="MAPI_TO|MAPI_CC|MAPI_BCC"/>
//           <attachment FileName="a.txt" BinaryData="base64"/>
//           IPM.Contact: <NameInfo GivenName=".."/> <ElectronicAddresses><Email1 EmailAddress=".."/>
//                        </ElectronicAddresses> .. (the parts and values of MapiContact)
//           IPM.Appointment: Location, StartDate and EndDate attributes on the message
// Attribute and element names are the property names of the classes that read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Aspose.Email.Outlook;

namespace Aspose.Email
{
    public enum FileFormatVersion { Unicode }

    internal static class StoreXml
    {
        /// <summary>Sets the properties of target named by the attributes and child elements of e.</summary>
        internal static T Fill<T>(T target, XElement e)
        {
            foreach (XAttribute a in e.Attributes())
            {
                PropertyInfo p = target.GetType().GetProperty(a.Name.LocalName);
                if (p == null) continue;
                Type t = p.PropertyType;
                object value = t.IsEnum ? Enum.Parse(t, a.Value)
                    : t == typeof(byte[]) ? Convert.FromBase64String(a.Value)
                    : t == typeof(DateTime) ? XmlConvert.ToDateTime(a.Value, XmlDateTimeSerializationMode.RoundtripKind)
                    : (object)a.Value;
                p.SetValue(target, value, null);
            }
            foreach (XElement c in e.Elements())
            {
                PropertyInfo p = target.GetType().GetProperty(c.Name.LocalName);
                if (p == null) continue;
                if (p.PropertyType == typeof(string)) p.SetValue(target, c.Value, null);
                else Fill(p.GetValue(target, null), c);
            }
            return target;
        }
    }
}

namespace Aspose.Email.Outlook.Pst
{
    public enum StandardIpmFolder { Appointments, Contacts, Notes, Inbox, Outbox, SentItems, Journal }

    public class PersonalStorage : IDisposable
    {
        private readonly XDocument doc;
        private readonly string path;
        private readonly bool writable;

        private PersonalStorage(XDocument doc, string path, bool writable)
        {
            this.doc = doc;
            this.path = path;
            this.writable = writable;
        }

        public static PersonalStorage FromFile(string path)
        {
            return FromFile(path, false);
        }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            using (FileStream f = File.OpenRead(path))
                return new PersonalStorage(XDocument.Load(f), path, writable);
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            XElement root = new XElement("folder", new XAttribute("name", "Top of Personal Folders"));
            return new PersonalStorage(new XDocument(new XElement("store", root)), path, true);
        }

        public FolderInfo RootFolder
        {
            get { return new FolderInfo(doc.Root.Element("folder")); }
        }

        public MessageStore Store
        {
            get { return new MessageStore(doc.Root); }
        }

        public FolderInfo GetFolderById(string entryId)
        {
            XElement e = doc.Root;
            foreach (string index in entryId.Split('/'))
                e = e.Elements("folder").ElementAt(int.Parse(index));
            return new FolderInfo(e);
        }

        public MapiMessage ExtractMessage(MessageInfo info)
        {
            return new MapiMessage(info.Element);
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder kind)
        {
            FolderInfo root = RootFolder;
            if (root.EnumerateFolders().Any(f => f.DisplayName == name))
                throw new InvalidOperationException("The folder " + name + " exists already.");
            string[] classes = { "IPF.Appointment", "IPF.Contact", "IPF.StickyNote", "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Journal" };
            return root.AddSubFolder(name, classes[(int)kind]);
        }

        public void Dispose()
        {
            if (!writable) return;
            using (FileStream f = File.Create(path))
                doc.Save(f);
        }
    }

    public class MessageStore
    {
        private readonly XElement store;

        internal MessageStore(XElement store)
        {
            this.store = store;
        }

        public void ChangeDisplayName(string name)
        {
            store.SetAttributeValue("name", name);
        }
    }

    public class FolderInfo
    {
        private readonly XElement element;

        internal FolderInfo(XElement element)
        {
            this.element = element;
        }

        /// <summary>The index of each folder from the root down, as "0/2/1".</summary>
        public string EntryId
        {
            get { return string.Join("/", element.AncestorsAndSelf("folder").Reverse().Select(f => f.ElementsBeforeSelf("folder").Count())); }
        }

        public string DisplayName
        {
            get { return (string)element.Attribute("name"); }
        }

        public string ContainerClass
        {
            get { return (string)element.Attribute("class") ?? ""; }
        }

        public string RetrieveFullPath()
        {
            return "\\" + string.Join("\\", element.AncestorsAndSelf("folder").Reverse().Select(f => (string)f.Attribute("name")));
        }

        public MessageInfoCollection GetContents()
        {
            MessageInfoCollection contents = new MessageInfoCollection();
            contents.AddRange(element.Elements("message").Select(m => new MessageInfo(m)));
            return contents;
        }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return element.Elements("folder").Select(f => new FolderInfo(f)).ToList();
        }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A folder needs a name.", "name");
            XElement folder = new XElement("folder", new XAttribute("name", name), new XAttribute("class", containerClass));
            element.Add(folder);
            return new FolderInfo(folder);
        }

        public void AddMessage(MapiMessage message)
        {
            element.Add(new XElement(message.Element));
        }
    }

    public class MessageInfo
    {
        internal readonly XElement Element;

        internal MessageInfo(XElement element)
        {
            Element = element;
        }
    }

    public class MessageInfoCollection : List<MessageInfo>
    {
        internal MessageInfoCollection() { }
    }
}
