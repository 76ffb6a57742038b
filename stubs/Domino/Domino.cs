// Stand-in for the Lotus Notes COM API (Domino). Lotus Notes is a host program that these
// machines lack, so this is a plain replacement that lets the dialog's code run, with the
// members that the dialog calls. The Notes data directory is named by the environment variable
// NOTES_DATA. A database is a plain XML file:
//   <database title="..">
//     <acl name=".." level="ACLLEVEL_READER"/>   <folder name=".."/>
//     <document>
//       <item name="Form">Memo</item>            one element a value
//       <mime item="Body" type="text/plain"><header name="Subject">..</header><content>..</content></mime>
//       <richtext name="Attachment"><attachment name="a.txt">base64</attachment></richtext>
//       <infolder>Inbox</infolder>  <sentto>recipients</sentto>
//     </document>
//   </database>
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Domino
{
    public enum ACLLEVEL { ACLLEVEL_READER }

    public enum EOL_TYPE { EOL_ANY }

    public enum MIME_ENCODING { ENC_NONE }

    public enum EMBED_TYPE { EMBED_ATTACHMENT }

    public class NotesSession
    {
        public bool ConvertMime { get; set; }

        public string UserName
        {
            get { return Environment.UserName; }
        }

        public void Initialize(string password) { }

        public NotesDbDirectory GetDbDirectory(string server)
        {
            return new NotesDbDirectory(Environment.GetEnvironmentVariable("NOTES_DATA") ?? "");
        }

        public NotesStream CreateStream()
        {
            return new NotesStream();
        }
    }

    public class NotesSessionClass : NotesSession { }

    public class NotesDbDirectory
    {
        private readonly string dataDirectory;

        internal NotesDbDirectory(string dataDirectory)
        {
            this.dataDirectory = dataDirectory;
        }

        /// <summary>Opens a database file of the data directory; throws a COMException, as Notes does, when there is none.</summary>
        public NotesDatabase OpenDatabase(string name, bool failover)
        {
            string path = Path.Combine(dataDirectory, name);
            if (!File.Exists(path))
                throw new COMException("No database " + name + " in the Notes data directory");
            return new NotesDatabase(path);
        }
    }

    public class NotesDatabase
    {
        private readonly string path;
        internal readonly XElement Root = new XElement("database");

        internal NotesDatabase(string path)
        {
            this.path = path;
        }

        public string Title
        {
            get { return (string)Root.Attribute("title"); }
            set { Root.SetAttributeValue("title", value); Write(); }
        }

        public NotesDatabase CreateFromTemplate(string server, string path, bool inherit, int maxSize)
        {
            NotesDatabase db = new NotesDatabase(path);
            db.Write();
            return db;
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            Root.Add(new XElement("acl", new XAttribute("name", name), new XAttribute("level", level)));
            Write();
        }

        public void EnableFolder(string name)
        {
            if (!Root.Elements("folder").Any(f => (string)f.Attribute("name") == name))
                Root.Add(new XElement("folder", new XAttribute("name", name)));
            Write();
        }

        public NotesDocument CreateDocument()
        {
            return new NotesDocument(this);
        }

        internal void Write()
        {
            using (FileStream file = File.Create(path))
                Root.Save(file);
        }
    }

    public class NotesDocument
    {
        private readonly NotesDatabase db;
        private readonly XElement element = new XElement("document");

        internal NotesDocument(NotesDatabase db)
        {
            this.db = db;
        }

        public void ReplaceItemValue(string name, object value)
        {
            Items(name).Remove();
            AppendItemValue(name, value);
        }

        public void AppendItemValue(string name, object value)
        {
            string text = value is DateTime ? XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            element.Add(new XElement("item", new XAttribute("name", name), text));
        }

        public object GetItemValue(string name)
        {
            return Items(name).Select(i => (object)i.Value).ToArray();
        }

        /// <summary>The items of that name; Notes item names ignore case.</summary>
        private System.Collections.Generic.IEnumerable<XElement> Items(string name)
        {
            return element.Elements("item").Where(i => string.Equals((string)i.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
        }

        public NotesMIMEEntity CreateMIMEEntity(string itemName)
        {
            XElement mime = new XElement("mime", new XAttribute("item", itemName));
            element.Add(mime);
            return new NotesMIMEEntity(mime);
        }

        public NotesRichTextItem CreateRichTextItem(string name)
        {
            XElement item = new XElement("richtext", new XAttribute("name", name));
            element.Add(item);
            return new NotesRichTextItem(item);
        }

        public bool ComputeWithForm(bool doDataTypes, bool raiseError)
        {
            return true;
        }

        public bool Save(bool force, bool createResponse, bool markRead)
        {
            if (element.Parent == null) db.Root.Add(element);
            db.Write();
            return true;
        }

        public void PutInFolder(string name, bool createOnFail)
        {
            element.Add(new XElement("infolder", name));
            // EnableFolder writes the file too.
            if (createOnFail) db.EnableFolder(name);
            else db.Write();
        }

        public void Send(bool attachForm, ref object recipients)
        {
            foreach (object recipient in (object[])recipients)
                element.Add(new XElement("sentto", recipient));
            db.Write();
        }
    }

    public class NotesStream
    {
        internal readonly StringBuilder Text = new StringBuilder();

        public void WriteText(string text, EOL_TYPE eol)
        {
            Text.Append(text);
        }

        public void Close() { }
    }

    public class NotesMIMEEntity
    {
        private readonly XElement element;

        internal NotesMIMEEntity(XElement element)
        {
            this.element = element;
        }

        public NotesMIMEHeader CreateHeader(string name)
        {
            XElement header = new XElement("header", new XAttribute("name", name));
            element.Add(header);
            return new NotesMIMEHeader(header);
        }

        public void SetContentFromText(NotesStream stream, string contentType, MIME_ENCODING encoding)
        {
            element.SetAttributeValue("type", contentType);
            element.SetElementValue("content", stream.Text.ToString());
        }
    }

    public class NotesMIMEHeader
    {
        private readonly XElement element;

        internal NotesMIMEHeader(XElement element)
        {
            this.element = element;
        }

        public bool SetHeaderVal(string value)
        {
            element.Value = value;
            return true;
        }
    }

    public class NotesRichTextItem
    {
        private readonly XElement element;

        internal NotesRichTextItem(XElement element)
        {
            this.element = element;
        }

        public object EmbedObject(EMBED_TYPE type, string className, string source, string name)
        {
            element.Add(new XElement("attachment", new XAttribute("name", Path.GetFileName(source)),
                Convert.ToBase64String(File.ReadAllBytes(source))));
            return null;
        }
    }
}
