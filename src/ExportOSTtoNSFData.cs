/*
 * Exports folders picked from an Outlook OST or PST file to one of four targets: a new PST file,
 * folders of message files, folders of .eml files, or Notes databases built through the Domino COM
 * API. The OK handler starts a BackgroundWorker that runs action off the UI thread. action opens
 * the source with Aspose.Email, walks FolderList in order, and for each checked node hands every
 * item to the branch that param selects. Progress and status labels are updated through Invoke.
 * The shared int cancelExport is reset by OK, set by Cancel, and polled before each folder and
 * each item, while helpers build destination folders and stores, write attachment bytes to disk,
 * and assemble MIME files with LumiSoft.Net.
 */
using Aspose.Email;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using Redemption;

using Domino;

using LumiSoft.Net.Mime;


namespace OSTtoNSFConverter
{
	/// <summary>
	/// Dialog that takes an output folder and runs the export. action reads SourceOSTPath,
	/// FolderList, DestinationStoreName and SoftwareAs directly, so the caller has to set them
	/// before OK is pressed.
	/// </summary>
	public class ExportOSTtoNSFData : Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton radioButton3;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label labelProgress;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.LinkLabel linkLabelFolder;
		private System.Windows.Forms.RadioButton radioButton4;

		/// <summary>
		/// Export mode read by action. "OUTLOOK", "EML", "NSF" and "LOTUSNOTES" select its four
		/// branches, and a run with any other value matches none of them.
		/// </summary>
		private string param;
		/// <summary>
		/// Folder chosen with Browse. Every output path built in action and in CreateUniqueFileName
		/// sits under it.
		/// </summary>
		private string outpath;
		private Mime oMimeMessage;
		private System.Threading.Thread newthread_action;
		private System.Threading.ThreadStart newthread_action2;

		private RDOSessionClass oSession;
        private RDOMail oMessage_m1;
        private RDOContactItem oMessage_m2;
        private RDOAppointmentItem oMessage_m3;
        private RDOTaskItem oMessage_m4;
        
		private RDOFolder oFolder; 
		private RDOPstStore oStore;
		
		/// <summary>
		/// Source store, held open only inside the using block in action.
		/// </summary>
		private PersonalStorage ownerpst;
        /// <summary>
        /// Destination PST for the Outlook mode. CreateDestinationPst creates or opens it, items
        /// reach it through destinationFolder, and CloseDestinationPst disposes it at the end of
        /// action.
        /// </summary>
        private PersonalStorage destpst;
		/// <summary>
		/// Deepest folder last resolved by the one-argument CreateFolderInPst. The Outlook branch
		/// adds every item of the current source folder to it.
		/// </summary>
		private FolderInfo destinationFolder;

		private string destStoreDisplayName;
		
		/// <summary>
		/// Path of the main Notes database made in the Notes branch, set once per run.
		/// AddressBooknsfdestinationPath holds the contact database path from the same run.
		/// </summary>
		public string nsfdestinationPath;
        public string AddressBooknsfdestinationPath;
        /// <summary>
        /// Notice text shown by OK in a message box whenever SoftwareAs is not "1".
        /// </summary>
        public string demoContenetText;
        public string demoContenetHtml;
		
		private TreeView treeView1;
		public TreeView treeView
		{
			get { return this.treeView1; }
			set { this.treeView1 = value; }
		}
		
		private string softwareAs;
		/// <summary>
		/// Only the exact string "1" lifts the 30-item-per-folder limit in action and skips the
		/// notice. Null, empty or any other value keeps both.
		/// </summary>
		public string SoftwareAs
		{
			get { return this.softwareAs; }
			set { this.softwareAs = value; }
		}
		private string destinationStoreName;
		/// <summary>
		/// Base file name for every output made through CreateUniqueFileName, and the display name
		/// given to the destination PST store.
		/// </summary>
		public string DestinationStoreName
		{
			get { return this.destinationStoreName; }
			set { this.destinationStoreName = value; }
		}
		private string sourceOSTPath;
		/// <summary>
		/// File opened as the source store. When it does not exist, action returns at once, with no
		/// UI change and no Done message.
		/// </summary>
		public string SourceOSTPath
		{
			get { return this.sourceOSTPath; }
			set { this.sourceOSTPath = value; }
		}
		private List<clsFolderList> folderList;
		/// <summary>
		/// Folders offered for export. action visits them in list order and uses an entry only when
		/// its TreeNode is checked. It then finds the source folder again through
		/// folderInfo.EntryId.
		/// </summary>
		public List<clsFolderList> FolderList
		{
			get { return this.folderList; }
			set { this.folderList = value; }
		}
        private string _tempPath;
        public string tempPath
        {
            get { return this._tempPath; }
            set { this._tempPath = value; }
        }
        StreamWriter writer_average;

		/// <summary>
		/// Disposes the designer container only on explicit disposal, then lets the base Form
		/// release its controls and handle.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates, places and wires the controls. radioButton1 is marked checked before its
		/// handler is attached, so no CheckedChanged fires during setup. All four mode buttons sit
		/// in groupBox1, which starts hidden and 8 pixels tall, so the constructor's param value
		/// decides the mode unless a handler fires later.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportOSTtoNSFData));
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.button3 = new System.Windows.Forms.Button();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.button2 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.labelProgress = new System.Windows.Forms.Label();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.linkLabelFolder = new System.Windows.Forms.LinkLabel();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new System.Drawing.Point(16, 32);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(205, 17);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Outlook data file";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(232, 32);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(92, 17);
			this.radioButton2.TabIndex = 2;
			this.radioButton2.Text = "NSF messages";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// radioButton3
			// 
			this.radioButton3.AutoSize = true;
			this.radioButton3.Location = new System.Drawing.Point(376, 32);
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.Size = new System.Drawing.Size(94, 17);
			this.radioButton3.TabIndex = 3;
			this.radioButton3.Text = "Message files";
			this.radioButton3.UseVisualStyleBackColor = true;
			this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
			// 
			// textBox1
			// 
			this.textBox1.Enabled = false;
			this.textBox1.Location = new System.Drawing.Point(11, 16);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(501, 32);
			this.textBox1.TabIndex = 5;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButton4);
			this.groupBox1.Controls.Add(this.radioButton1);
			this.groupBox1.Controls.Add(this.radioButton2);
			this.groupBox1.Controls.Add(this.radioButton3);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(608, 8);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Visible = false;
			// 
			// radioButton4
			// 
			this.radioButton4.AutoSize = true;
			this.radioButton4.Location = new System.Drawing.Point(488, 32);
			this.radioButton4.Name = "radioButton4";
			this.radioButton4.Size = new System.Drawing.Size(91, 17);
			this.radioButton4.TabIndex = 4;
			this.radioButton4.Text = "Lotus Notes";
			this.radioButton4.UseVisualStyleBackColor = true;
			this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton4_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.button3);
			this.groupBox2.Controls.Add(this.textBox1);
			this.groupBox2.Location = new System.Drawing.Point(13, 51);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(605, 56);
			this.groupBox2.TabIndex = 12;
			this.groupBox2.TabStop = false;
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(520, 16);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(75, 32);
			this.button3.TabIndex = 6;
			this.button3.Text = "Browse";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.linkLabel1.Location = new System.Drawing.Point(17, 35);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(91, 13);
			this.linkLabel1.TabIndex = 13;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Destination folder";
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(226, 264);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(120, 40);
			this.button2.TabIndex = 14;
			this.button2.Text = "OK";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button4
			// 
			this.button4.Location = new System.Drawing.Point(352, 264);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(85, 40);
			this.button4.TabIndex = 15;
			this.button4.Text = "Cancel";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// linkLabel2
			// 
			this.linkLabel2.AutoSize = true;
			this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.linkLabel2.Location = new System.Drawing.Point(17, 112);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(40, 13);
			this.linkLabel2.TabIndex = 16;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "Status";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(18, 232);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(600, 18);
			this.progressBar1.TabIndex = 17;
			// 
			// labelProgress
			// 
			this.labelProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelProgress.Location = new System.Drawing.Point(17, 180);
			this.labelProgress.Name = "labelProgress";
			this.labelProgress.Size = new System.Drawing.Size(601, 49);
			this.labelProgress.TabIndex = 18;
			// 
			// linkLabelFolder
			// 
			this.linkLabelFolder.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.linkLabelFolder.Location = new System.Drawing.Point(18, 144);
			this.linkLabelFolder.Name = "linkLabelFolder";
			this.linkLabelFolder.Size = new System.Drawing.Size(600, 23);
			this.linkLabelFolder.TabIndex = 19;
			this.linkLabelFolder.TabStop = true;
			this.linkLabelFolder.Text = "...";
			// 
			// ExportOSTtoNSFData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Lavender;
			this.ClientSize = new System.Drawing.Size(626, 325);
			this.ControlBox = false;
			this.Controls.Add(this.linkLabelFolder);
			this.Controls.Add(this.labelProgress);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportOSTtoNSFData";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportData_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Methods
		/// <summary>
		/// Sets the starting state: the Notes mode, empty destination paths, and the two notice
		/// texts.
		/// </summary>
		public ExportOSTtoNSFData()
		{
			InitializeComponent();
			
			// Default mode for a run in which no radio handler has fired since construction.
			param = "LOTUSNOTES";
			destStoreDisplayName = "";
			nsfdestinationPath = "";
			AddressBooknsfdestinationPath = "";
            demoContenetText = @"This is a copyright protected version.
    For converting the message body and 
    rich text formatting, visit 
    http://www.Aspose.com/download
    and feel free to download a 30 day trial.";
            demoContenetHtml = "<div style='color:blue;'>This is a copyright protected version.<br/>"
                + "For converting the message body and<br/>"
                + "rich text formatting, visit <br/>"
                + "<a href=\"http://www.Aspose.com/download\"> http://www.Aspose.com/download </a>"
                + "and feel free to download a 30 day trial.</div>";
		}
		/// <summary>
		/// Selects the branch that writes one .eml file per mail item into a flattened folder under
		/// outpath.
		/// </summary>
		void radioButton2_CheckedChanged(object sender, EventArgs e)
		{
			param = "NSF";
		}
        /// <summary>
        /// Reports whether a COM class is registered for the RDO session ProgID. GetTypeFromProgID
        /// with false returns null instead of throwing for an unknown ProgID. Every exception here
        /// is swallowed, so the result is false whenever no type was obtained.
        /// </summary>
        private bool IfInstalled()
        {
            Type type = null;
            try
            {
                // A registered ProgID ends the search here, and the method returns true.
                type = Type.GetTypeFromProgID("Redemption.RDOSession", false);
                if (type == null)
                {
                    Microsoft.Win32.RegistryKey key = null;
                    try
                    {
                        key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Classes\", false);
                        if (!(key == null))
                        {
                            double data = 0;
                            double highest = 0;
                            String[] sNames = key.GetSubKeyNames();
                            foreach (string sName in sNames)
                            {
                                if (highest > data)
                                    data = highest;
                            }
                            key.Close();
                            if (data != 0)
                            {
                                type = Type.GetTypeFromProgID("Redemption.RDOSession." + data.ToString().Replace(",", "."), false);
                            }
                        }
                    }
                    catch
                    {
                        if (!(key == null))
                        {
                            key.Close();
                        }
                    }
                }
            }
            catch
            {
            }
            if (type == null) return false;
            else return true;
        }
		/// <summary>
		/// OK handler. With a mode set and the button reading OK, it starts one BackgroundWorker
		/// with action as DoWork and returns at once. The worker has no completion handler, so
		/// action re-enables the button and reports Done itself.
		/// </summary>
		void button2_Click(object sender, EventArgs e)
		{
            
			try
			{
                // cancelExport is reset to 0 for each run; Cancel sets it to 1.
                cancelExport = 0;
				if (param != "" && button2.Text == "OK")
				{
                    if (SoftwareAs != "1")
                    {
                        // MessageBox.Show is modal and runs before RunWorkerAsync, so the export
                        // waits until the notice is dismissed.
                        MessageBox.Show(demoContenetText);
                    }
                    try
                    {
						System.ComponentModel.BackgroundWorker wrkExp = new System.ComponentModel.BackgroundWorker();
						wrkExp.DoWork += new DoWorkEventHandler(this.action);
						wrkExp.RunWorkerAsync();
					}
					catch (Exception)
					{
					}
				}
				else
				{
					// With an empty param or different button text, OK only closes the form, which
					// also raises FormClosing.
					Close();
				}
			}
			catch (Exception eU)
			{
				MessageBox.Show(eU.Message);
			}
		}
		/// <summary>
		/// Worker body. It disables OK, opens the source store for the length of the run, and tests
		/// param against each mode in turn, where only one can match. Every mode loops over checked
		/// folders and their items the same way: poll cancelExport, count the item, stop the folder
		/// after 30 items unless SoftwareAs is "1", convert the item, then post progress. A failing
		/// item or folder listing is caught, so the loop moves on to the next.
		/// </summary>
		void action(object sender, DoWorkEventArgs e)
		{
			if (File.Exists(SourceOSTPath))
			{
				try {
                    // On the BackgroundWorker thread InvokeRequired is true, so the change is
                    // marshalled to the UI thread. The else branch covers a call made on the UI
                    // thread. The same pattern guards every UI update below.
                    if (button2.InvokeRequired) {
                        button2.Invoke((MethodInvoker)delegate {
                            button2.Enabled = false;
                        });
                    } else {
				        button2.Enabled = false;
				    }

					// The using disposes the source store when all modes finish, and also when an
					// exception leaves the block for the outer catch.
					using (ownerpst = PersonalStorage.FromFile (SourceOSTPath))
					{
					if (param == "OUTLOOK")
					{
						int j;
						// Creates or opens the destination PST at the path from
						// CreateUniqueFileName and names its store after DestinationStoreName.
						// This must happen before the folder loop, because CreateFolderInPst walks
						// destpst.
						CreateDestinationPst(CreateUniqueFileName(destStoreDisplayName), DestinationStoreName);
						foreach (clsFolderList item in folderList)
						{
							// Polled before each folder, so a confirmed Cancel stops the export
							// between folders as well as between items.
							if (cancelExport == 1) break;
							if (item.TreeNode.Checked == true)
							{
								FolderInfo sourceFolderInfo = ownerpst.GetFolderById(item.folderInfo.EntryId);
								// First pass: creates every missing segment of the source folder's
								// full path. New folders get a container class derived from the
								// source folder's class.
								CreateFolderInPst(sourceFolderInfo.RetrieveFullPath().ToString(), sourceFolderInfo.ContainerClass);
							
								// This second pass walks the same path, which now exists in full,
								// and sets destinationFolder to its deepest folder. AddMessage below
								// writes into destinationFolder, so removing this call would file
								// messages into the previous folder.
								CreateFolderInPst(sourceFolderInfo.RetrieveFullPath().ToString());
							
								try
								{
									// Each folder resets the bar. Maximum is the item count plus
									// one, so with 10 items Value climbs from 1 to 10 and always
									// stays in range.
									MessageInfoCollection messageInfoInCollection = sourceFolderInfo.GetContents();
									if (linkLabelFolder.InvokeRequired) {
                                        linkLabelFolder.Invoke((MethodInvoker)delegate {
                                            progressBar1.Maximum = messageInfoInCollection.Count + 1;
									        linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
                                        });
									} else {
							        	progressBar1.Maximum = messageInfoInCollection.Count + 1;
                                            linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
							        }
									if (messageInfoInCollection.Count > 0)
									{
										// j restarts at zero for each folder. It numbers items
										// both for the progress text and for the 30-item limit.
										j = 0;
										int counter = messageInfoInCollection.Count;
										foreach (MessageInfo messageInfo1 in messageInfoInCollection)
										{
											if (cancelExport == 1) break;
											j = j + 1;
                                            // The test follows the increment, so items 1 to 30 are
                                            // processed and the 31st ends the folder's loop.
                                            if (SoftwareAs != "1" && j > 30)
                                            {
                                                break;
                                            }
                                            try
                                            {
                                                // ExtractMessage loads the full item from the
                                                // source. AddMessage writes it into
                                                // destinationFolder, as the second CreateFolderInPst
                                                // call above left it.
                                                var msg23 = ownerpst.ExtractMessage(messageInfo1);
                                                destinationFolder.AddMessage(msg23);
                                                if (labelProgress.InvokeRequired)
                                                {
                                                    labelProgress.Invoke((MethodInvoker)delegate {
                                                        progressBar1.Value = j;
                                                        // The label shows position, total and subject, as in
                                                        // "3/10: Budget...". A null subject throws here
                                                        // after the item is already copied, and the catch
                                                        // below skips only this progress update.
                                                        labelProgress.Text = "" + j + "/" + counter + ": " + msg23.Subject.ToString() + "...";
                                                    });
                                                }
                                                else
                                                {
                                                    progressBar1.Value = j;
                                                    labelProgress.Text = "" + j + "/" + counter + ": " + msg23.Subject.ToString() + "...";
                                                }
                                            }
                                            catch  
                                            {
                                            }
										}
									}
								}
								catch
								{
								}
							}
						}
					}
					// Message-file mode: mirrors each checked folder as a directory under outpath
					// and saves every item into it with the .OFT extension.
					if (param == "EML")
					{
						foreach (clsFolderList item in folderList)
						{
							if (cancelExport == 1) break;
							if (item.TreeNode.Checked == true)
							{
								FolderInfo sourceFolderInfo = ownerpst.GetFolderById(item.folderInfo.EntryId);
								string folderPath = outpath + "\\" + sourceFolderInfo.RetrieveFullPath().ToString();

								// CreateDirectory makes every missing level of the path and leaves
								// existing levels alone, so folders visited again reuse their
								// directory.
								System.IO.Directory.CreateDirectory(folderPath);

								try
								{
									MessageInfoCollection messageInfoInCollection = sourceFolderInfo.GetContents();
									if (linkLabelFolder.InvokeRequired) {
                                        linkLabelFolder.Invoke((MethodInvoker)delegate {
									        progressBar1.Maximum = messageInfoInCollection.Count + 1;
									        linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
                                        });
									} else {
							        	progressBar1.Maximum = messageInfoInCollection.Count + 1;
							        	linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
							        }
									if (messageInfoInCollection.Count > 0)
									{
										int j1 = 0;
										int counter = messageInfoInCollection.Count;
										foreach (MessageInfo messageInfo1 in messageInfoInCollection)
										{
											if (cancelExport == 1) break;
											j1 = j1 + 1;
                                            if (SoftwareAs != "1" && j1 > 30)
                                            {
                                                break;
                                            }
                                            try
                                            {
                                                var msg22 = ownerpst.ExtractMessage(messageInfo1);
                                                // The characters that file names can't hold are
                                                // removed from the subject. A name already taken,
                                                // as by an earlier message with the same cleaned
                                                // subject, gets the item's number.
                                                string messageName1 = msg22.Subject.Replace(@"\", "")
                                                    .Replace(@"/", "")
                                                    .Replace(@":", "")
                                                    .Replace(@"?", "")
                                                    .Replace("\"", "").Replace(@"*", "").Replace(@"<", "").Replace(@">", "").Replace(@"|", "");
                                                // Example: subject "Re: Plan?" cleans to "Re Plan".
                                                // If "Re Plan.OFT" already exists when item 7 is
                                                // saved, the file becomes "Re Plan (7).OFT". The
                                                // numbered name is not checked again.
                                                if (File.Exists(folderPath + "\\" + messageName1 + ".OFT")) messageName1 += " (" + j1 + ")";
                                                msg22.Save(folderPath + "\\" + messageName1 + ".OFT");

                                                if (labelProgress.InvokeRequired)
                                                {
                                                    labelProgress.Invoke((MethodInvoker)delegate {
                                                        progressBar1.Value = j1;
                                                        labelProgress.Text = "" + j1 + "/" + counter + ": " + msg22.Subject.ToString() + "...";
                                                    });
                                                }
                                                else
                                                {
                                                    progressBar1.Value = j1;
                                                    labelProgress.Text = "" + j1 + "/" + counter + ": " + msg22.Subject.ToString() + "...";
                                                }
                                            }
                                            catch
                                            {
                                            }
										}
									}
								}
								catch
								{
								}

							}
						}
					}
					// The "NSF" mode writes .eml files. Each mail item becomes a file in a
					// directory named by GetNotesFolderName under outpath.
					if (param == "NSF")
					{
                      
						foreach (clsFolderList item in folderList)
						{
							if (cancelExport == 1) break;
                            if (item.TreeNode.Checked == true)
							{
                                FolderInfo sourceFolderInfo = ownerpst.GetFolderById(item.folderInfo.EntryId);
								// GetNotesFolderName removes every backslash, so each nested
								// source folder becomes one flat directory, for example
								// "\Inbox\Work" gives "InboxWork".
								string folderPath = outpath + "\\" + GetNotesFolderName(sourceFolderInfo.RetrieveFullPath().ToString());
								System.IO.Directory.CreateDirectory(folderPath);

								try
								{
									MessageInfoCollection messageInfoInCollection = sourceFolderInfo.GetContents();
									if (linkLabelFolder.InvokeRequired) {
                                        linkLabelFolder.Invoke((MethodInvoker)delegate {
									        progressBar1.Maximum = messageInfoInCollection.Count + 1;
	
	                                        linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
                                        });
									} else {
							        	progressBar1.Maximum = messageInfoInCollection.Count + 1;
	
	                                    linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
							        }
									if (messageInfoInCollection.Count > 0)
									{
										int j1 = 0;
										int counter = messageInfoInCollection.Count;
										foreach (MessageInfo messageInfo1 in messageInfoInCollection)
										{
											if (cancelExport == 1) break;
											j1 = j1 + 1;
                                            if (SoftwareAs != "1" && j1 > 30)
                                            {
                                                break;
                                            }
                                            try
                                            {
                                                var msg22 = ownerpst.ExtractMessage(messageInfo1);
                                                // Items whose lower-cased class contains any of
                                                // these five markers are not written but still
                                                // advance the progress bar. Because the test is
                                                // Contains, "IPM.Contact.Custom" is skipped along
                                                // with "IPM.Contact".
                                                if (!(msg22.MessageClass.ToLower().Contains("ipm.contact")) &&
                                                    !(msg22.MessageClass.ToLower().Contains("ipm.stickynote")) &&
                                                    !(msg22.MessageClass.ToLower().Contains("ipm.activity")) &&
                                                    !(msg22.MessageClass.ToLower().Contains("ipm.appointment")) &&
                                                    !(msg22.MessageClass.ToLower().Contains("ipm.task")))
                                                {
                                                    // The same subject cleaning and numbering as in
                                                    // message-file mode, applied before the .eml path
                                                    // is built.
                                                    string messageName1 = msg22.Subject.Replace(@"\", "")
                                                    .Replace(@"/", "")
                                                    .Replace(@":", "")
                                                    .Replace(@"?", "")
                                                    .Replace("\"", "").Replace(@"*", "").Replace(@"<", "").Replace(@">", "").Replace(@"|", "");
                                                    if (File.Exists(folderPath + "\\" + messageName1 + ".eml")) messageName1 += " (" + j1 + ")";
                                                    // The .eml written here is written again at the same
                                                    // path by CreateEmlFile below, so when CreateEmlFile succeeds its
                                                    // rebuilt MIME is the file that remains.
                                                    msg22.Save(folderPath + "\\" + messageName1 + ".eml", Aspose.Email.Mail.SaveOptions.DefaultEml);

                                                    string contentName = Path.GetTempPath();
                                                    string bodyKind = "";
                                                    string contentText = "";
                                                    // The body is taken in the form the item stores it:
                                                    // HTML text for HTML bodies, plain text for plain
                                                    // bodies, and the RTF text for any other type.
                                                    // bodyKind tells CreateEmlFile which MIME part to
                                                    // build.
                                                    if (msg22.BodyType == Aspose.Email.Outlook.BodyContentType.Html)
                                                    {
                                                        contentName += @"\Testeml.html";
                                                        bodyKind = "initialcontenthtml";
                                                        contentText = msg22.BodyHtml;
                                                    }
                                                    else if (msg22.BodyType == Aspose.Email.Outlook.BodyContentType.PlainText)
                                                    {
                                                        bodyKind = "initialcontenttxt";
                                                        contentName += @"\Testeml.txt";
                                                        contentText = msg22.Body;
                                                    }
                                                    else
                                                    {
                                                        bodyKind = "initialcontentrtf";
                                                        contentName += @"\Testeml.html";
                                                        contentText = msg22.BodyRtf;
                                                    }

                                                    string attachmentPaths = "";
                                                    if (msg22.Attachments.Count > 0)
                                                    {
                                                        foreach (Aspose.Email.Outlook.MapiAttachment attachment in msg22.Attachments)
                                                        {
                                                            try
                                                            {
                                                                // Attachments are written under their own file names,
                                                                // each into a new folder under the temp folder, so two
                                                                // attachments with the same name keep a file each.
                                                                // attachmentPaths collects the paths separated by ";"
                                                                // for CreateEmlFile.
                                                                string filenamepath = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, Path.GetFileName(attachment.FileName));
                                                                writeAttachment(filenamepath, attachment.BinaryData);
                                                                attachmentPaths = attachmentPaths + filenamepath + ";";
                                                            }
                                                            catch { }
                                                        }
                                                    }

                                                    string senderName = msg22.SenderName;
                                                    // The sender is written as "Name <address>" only
                                                    // when an address exists. CreateEmlFile splits on "<" to
                                                    // separate the two parts.
                                                    if (msg22.SenderEmailAddress != "" && msg22.SenderEmailAddress != null)
                                                    {
                                                        senderName = senderName + " <" + msg22.SenderEmailAddress + ">";
                                                    }

                                                    string recipienttxt = "";
                                                    string recipientcc = "";
                                                    string recipientbcc = "";
                                                    foreach (Aspose.Email.Outlook.MapiRecipient recipient in msg22.Recipients)
                                                    {
                                                        if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_TO)
                                                        {
                                                            recipienttxt += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
                                                        }
                                                        if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_CC)
                                                        {
                                                            recipientcc += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
                                                        }
                                                        if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_BCC)
                                                        {
                                                            recipientbcc += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
                                                        }
                                                    }

                                                    // The delivery time goes in as text from
                                                    // DateTime.ToString, and CreateEmlFile parses it
                                                    // back in the same culture. The subject is passed
                                                    // unchanged, not the cleaned file name.
                                                    CreateEmlFile(folderPath + "\\" + messageName1 + ".eml", msg22.Headers.ToString(),
                                                        contentText, bodyKind,
                                                        attachmentPaths,
                                                        senderName,
                                                        recipienttxt,
                                                        recipientcc,
                                                        recipientbcc,
                                                        msg22.DeliveryTime.ToString(), msg22.Subject);
                                                }

                                                // Progress is posted for skipped classes too, so the
                                                // bar counts every item that was read.
                                                if (labelProgress.InvokeRequired) {
                                                    labelProgress.Invoke((MethodInvoker)delegate {
                                                        progressBar1.Value = j1;
                                                        labelProgress.Text = "" + j1 + "/" + counter + ": " + msg22.Subject.ToString() + "...";
                                                    });
    
                                                } else {
    										        progressBar1.Value = j1;
                                                    labelProgress.Text = "" + j1 + "/" + counter + ": " + msg22.Subject.ToString() + "...";
    							                }
                                            }
                                            catch
                                            {
                                            }
										}
									}
								}
								catch
								{
								}

							}
						}
					}
					// Notes mode: builds a mail database and a contact database from templates,
					// creates one Notes folder per checked source folder, and writes contacts,
					// appointments and mail items as Notes documents.
					if (param == "LOTUSNOTES")
					{
                        //build session
                        NotesSession notesSession = new NotesSessionClass();
						// The session has to be initialised before GetDbDirectory and every
						// database call that follows.
						notesSession.Initialize("");
						
                        //sets up the db's
                        NotesDbDirectory notesDbDirectory = null;
                        NotesDatabase notesDatabase = null;
                        NotesDatabase notesDatabase2 = null;
                        NotesDatabase notesDatabase3 = null;
                        NotesDatabase notesDatabase6 = null;

                        //Sets up a directory
                        notesDbDirectory = notesSession.GetDbDirectory("");
						try
						{
							// The template source is the first of these database names that opens,
							// tried in this order from the local directory. If none opens, an
							// error box is shown and notesDatabase2 stays null. CreateFromTemplate
							// below then throws into the outer catch, and the run ends without
							// Done.
							notesDatabase2 = notesDbDirectory.OpenDatabase(@"pernames.nsf", true);
						}
						catch
						{
							try
							{
								notesDatabase2 = notesDbDirectory.OpenDatabase(@"names4.nsf", true);
							}
							catch
							{
								try
								{
									notesDatabase2 = notesDbDirectory.OpenDatabase(@"names3.nsf", true);
								}
                                catch
								{
									try
									{
										notesDatabase2 = notesDbDirectory.OpenDatabase(@"names5.nsf", true);
									}
									catch
									{
										try
										{
											notesDatabase2 = notesDbDirectory.OpenDatabase(@"names4.nsf", true);
										}
										catch
										{	
											try
											{
												notesDatabase2 = notesDbDirectory.OpenDatabase(@"mail400.nsf", true);
											}
											catch
											{
												try
												{
													notesDatabase2 = notesDbDirectory.OpenDatabase(@"names9.nsf", true);
												}
												catch
												{
													try
													{
														notesDatabase2 = notesDbDirectory.OpenDatabase(@"names2.nsf", true);
													}
													catch
													{
														try
														{
															notesDatabase2 = notesDbDirectory.OpenDatabase(@"names.nsf", true);
														}
														catch
														{
															MessageBox.Show("Could not find Lotus Notes in your computer", "Aspose", MessageBoxButtons.OK, MessageBoxIcon.Error);
														}
													}
												}
											}
										}
									}
								}
							}
						}
						
						//Migrate Contacts
                        try
                        {
                            // The contact database gets its own path with the "_AddressBook"
                            // suffix and is made from a template file opened from the data
                            // directory. Any failure here is swallowed and leaves notesDatabase6
                            // null. Each contact then fails inside its own try and is not written.
                            AddressBooknsfdestinationPath = CreateUniqueFileName(destStoreDisplayName, true);
                            notesDatabase3 = notesDbDirectory.OpenDatabase("NDK1403/ndk1403.ntf", true);
                            notesDatabase6 = notesDatabase3.CreateFromTemplate("", AddressBooknsfdestinationPath, true, 0);
                            notesDatabase6.Title = "Aspose Contacts Export";
                            notesDatabase6.GrantAccess("OSTtoNSFCommunity", ACLLEVEL.ACLLEVEL_READER);

                        }
                        catch
                        {
                        }
						nsfdestinationPath = CreateUniqueFileName(destStoreDisplayName, false);
						// The mail database is created at nsfdestinationPath from the template
						// found above, titled, and given reader access for one named ACL entry,
						// like the contact database.
						notesDatabase = notesDatabase2.CreateFromTemplate("", nsfdestinationPath, true, 0);
						notesDatabase.Title = "Aspose Contacts Export";
						notesDatabase.GrantAccess("OSTtoNSFCommunity", ACLLEVEL.ACLLEVEL_READER);
						
						foreach (clsFolderList item in folderList)
						{
							if (cancelExport == 1) break;
                            if (item.TreeNode.Checked == true)
							{
                                FolderInfo sourceFolderInfo = ownerpst.GetFolderById(item.folderInfo.EntryId);
								string folderName;
								folderName = GetNotesFolderName(sourceFolderInfo.RetrieveFullPath().ToString());
                                if (folderName.Substring(0,1) == @"\") {
                                    folderName = folderName.Substring(1);
                                }
								// EnableFolder creates the folder in the mail database when it is
								// missing. Documents below are filed into it by the same name with
								// PutInFolder.
								notesDatabase.EnableFolder(folderName);
								
								try
								{
									MessageInfoCollection messageInfoCollection = sourceFolderInfo.GetContents();
									if (linkLabelFolder.InvokeRequired) {
                                        linkLabelFolder.Invoke((MethodInvoker)delegate {
									        progressBar1.Maximum = messageInfoCollection.Count + 1;
	
	                                        linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
                                        });
									} else {
							        	progressBar1.Maximum = messageInfoCollection.Count + 1;
	
	                                    linkLabelFolder.Text = "Exporting " + sourceFolderInfo.RetrieveFullPath().ToString() + "...";
							        }
									if (messageInfoCollection.Count > 0)
									{
										int j1 = 0;
										int counter = messageInfoCollection.Count;
										foreach (MessageInfo messageInfo1 in messageInfoCollection)
										{
											if (cancelExport == 1) break;
											j1 = j1 + 1;
                                            if (SoftwareAs != "1" && j1 > 30)
                                            {
                                                break;
                                            }
                                            try
                                            {
                                                var msg22 = ownerpst.ExtractMessage(messageInfo1);
                                                // Contacts, appointments and tasks take this branch.
                                                // Every other class, notes and journal items
                                                // included, is written as a Memo in the else branch.
                                                if (msg22.MessageClass.ToLower().Contains("ipm.contact") ||
                                                    msg22.MessageClass.ToLower().Contains("ipm.appointment") ||
                                                    msg22.MessageClass.ToLower().Contains("ipm.task"))
                                                {
                                                    string contentName = Path.GetTempPath();
                                                    string bodyKind = "";
                                                    string contentText = "";
                                                    if (msg22.BodyType == Aspose.Email.Outlook.BodyContentType.Html)
                                                    {
                                                        contentName += @"\Testeml.html";
                                                        bodyKind = "initialcontenthtml";
                                                        contentText = msg22.BodyHtml;
                                                    }
                                                    else if (msg22.BodyType == Aspose.Email.Outlook.BodyContentType.PlainText)
                                                    {
                                                        bodyKind = "initialcontenttxt";
                                                        contentName += @"\Testeml.txt";
                                                        contentText = msg22.Body;
                                                    }
                                                    else
                                                    {
                                                        bodyKind = "initialcontentrtf";
                                                        contentName += @"\Testeml.html";
                                                        contentText = msg22.BodyRtf;
                                                    }

                                                    if (msg22.MessageClass.ToLower().Contains("ipm.contact"))
                                                    {
                                                        try
                                                        {
															// The item is cast to a contact object to reach its
															// structured fields. The document goes into the
															// contact database but is filed under the same
															// folder name, which PutInFolder creates there
															// because its second argument is true.
															var mci = (Aspose.Email.Outlook.MapiContact)msg22.ToMapiMessageItem();
															NotesStream nsExportSource = notesSession.CreateStream();
															NotesDocument nd2 = notesDatabase6.CreateDocument();
															nd2.ReplaceItemValue("Form", "Body");
															nd2.ReplaceItemValue("SaveOptions", "1");
															NotesMIMEEntity mime = nd2.CreateMIMEEntity("Body");
															// The body text is written to a Notes stream and
															// loaded into a MIME Body entity. HTML bodies are
															// loaded as HTML, and every other kind as unencoded
															// plain text, so RTF text goes in unchanged.
															nsExportSource.WriteText(contentText, Domino.EOL_TYPE.EOL_ANY);
															Domino.MIME_ENCODING encoding = default(Domino.MIME_ENCODING);
															if (bodyKind == "initialcontenthtml")
															{
																mime.SetContentFromText(nsExportSource, "text/html;charset=\"iso-8859-1\"", encoding);
																notesSession.ConvertMime = true;
															}
															else
															{
																mime.SetContentFromText(nsExportSource, "text/plain", Domino.MIME_ENCODING.ENC_NONE);
															}
															nsExportSource.Close();
															nd2.ReplaceItemValue("PostedDate", msg22.DeliveryTime);
															nd2.ReplaceItemValue("FileName", mci.NameInfo.Nickname);
															nd2.ReplaceItemValue("Company", mci.ProfessionalInfo.CompanyName);
															nd2.ReplaceItemValue("JobTitle", mci.ProfessionalInfo.Title);
															nd2.ReplaceItemValue("Dept", mci.ProfessionalInfo.DepartmentName);
															nd2.ReplaceItemValue("OfficeLocation", mci.ProfessionalInfo.OfficeLocation);
															nd2.ReplaceItemValue("Body", mci.Body);
															nd2.ReplaceItemValue("AssistantName", mci.ProfessionalInfo.Assistant);
															nd2.ReplaceItemValue("Manager", mci.ProfessionalInfo.ManagerName);
															nd2.ReplaceItemValue("Spouse", mci.PersonalInfo.SpouseName);
															nd2.ReplaceItemValue("Children", mci.PersonalInfo.Children);
															nd2.ReplaceItemValue("OtherPhone", mci.Telephones.OtherTelephoneNumber);
															nd2.ReplaceItemValue("OfficeFAX", mci.ElectronicAddresses.BusinessFax.FaxNumber);
															nd2.ReplaceItemValue("CarPhone", mci.Telephones.CarTelephoneNumber);
															nd2.ReplaceItemValue("OfficePhone", mci.Telephones.CompanyMainTelephoneNumber);
															nd2.ReplaceItemValue("HomePhone", mci.Telephones.DefaultTelephoneNumber);
															nd2.ReplaceItemValue("HomeFAX", mci.ElectronicAddresses.HomeFax.FaxNumber);
															nd2.ReplaceItemValue("WebSite", mci.PersonalInfo.PersonalHomePage);
															nd2.ReplaceItemValue("OfficeZIP", mci.PhysicalAddresses.WorkAddress.PostalCode);
															nd2.ReplaceItemValue("OfficeCountry", mci.PhysicalAddresses.WorkAddress.Country);
															nd2.ReplaceItemValue("HomeZIP", mci.PhysicalAddresses.HomeAddress.PostalCode);
															nd2.ReplaceItemValue("HomeCountry", mci.PhysicalAddresses.HomeAddress.Country);
															nd2.ReplaceItemValue("HomeAddress", mci.PhysicalAddresses.HomeAddress.Address);
															nd2.ReplaceItemValue("FirstName", mci.NameInfo.GivenName);
															nd2.ReplaceItemValue("HomeCountryCode", mci.PhysicalAddresses.HomeAddress.CountryCode);
															nd2.ReplaceItemValue("FullName", mci.NameInfo.DisplayName);
															nd2.ReplaceItemValue("MiddleInitial", mci.NameInfo.Initials);
															nd2.ReplaceItemValue("LastName", mci.NameInfo.Surname);
															nd2.ReplaceItemValue("OfficeStreetAddress", mci.PhysicalAddresses.WorkAddress.Street);
															nd2.ReplaceItemValue("OfficeCity", mci.PhysicalAddresses.WorkAddress.City);
															nd2.ReplaceItemValue("OfficeState", mci.PhysicalAddresses.WorkAddress.StateOrProvince);
															nd2.ReplaceItemValue("HomeStreetAddress", mci.PhysicalAddresses.HomeAddress.Street);
															nd2.ReplaceItemValue("HomeCity", mci.PhysicalAddresses.HomeAddress.City);
															nd2.ReplaceItemValue("HomeState", mci.PhysicalAddresses.HomeAddress.StateOrProvince);
															// Several items are written more than once
															// ("LastName", "FullName", "WebSite",
															// "OfficeLocation"). ReplaceItemValue keeps the last
															// value written.
															nd2.ReplaceItemValue("Firstname", mci.NameInfo.GivenName);
															nd2.ReplaceItemValue("MiddleName", mci.NameInfo.MiddleName);
															nd2.ReplaceItemValue("LastName", mci.NameInfo.Surname);
															
															// The first non-empty of the three address slots
															// wins. With Email1 empty and Email2 set, Email2 is
															// stored, and with all three empty, Email3's value
															// is written as it is.
															if (mci.ElectronicAddresses.Email1.EmailAddress != "")
															{
																nd2.ReplaceItemValue("SmtpAddress", mci.ElectronicAddresses.Email1.EmailAddress);
															}
															else if (mci.ElectronicAddresses.Email2.EmailAddress != "")
															{
																nd2.ReplaceItemValue("SmtpAddress", mci.ElectronicAddresses.Email2.EmailAddress);
															}
															else
															{
																nd2.ReplaceItemValue("SmtpAddress", mci.ElectronicAddresses.Email3.EmailAddress);
															}
															
															nd2.ReplaceItemValue("FullName", mci.NameInfo.DisplayName);
															nd2.ReplaceItemValue("WebSite", mci.PersonalInfo.PersonalHomePage);
															nd2.ReplaceItemValue("OfficeLocation", mci.ProfessionalInfo.OfficeLocation);
															// The document is saved before PutInFolder files it.
															nd2.Save(true, true, false);
															nd2.PutInFolder(folderName, true);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    else if (msg22.MessageClass.ToLower().Contains("ipm.appointment"))
                                                    {
                                                        try
                                                        {
															// Each field is set in its own try, so a value that
															// fails drops only that field and the document is
															// still saved and filed.
															var mc2 = (Aspose.Email.Outlook.MapiCalendar)msg22.ToMapiMessageItem();
															NotesDocument nd3 = notesDatabase.CreateDocument();
															nd3.ReplaceItemValue("Form", "Appointment");
															try
															{
																nd3.ReplaceItemValue("__Click", "0");
																nd3.ReplaceItemValue("SaveOptions", "1");
															}
															catch
															{
															}
															try
															{
																DateTime startDate = mc2.StartDate;
																// The start date goes into three items, one of them
																// the appointment id item.
																nd3.ReplaceItemValue("apptunid", startDate);
																nd3.ReplaceItemValue("StartDateTime", startDate);
																nd3.ReplaceItemValue("StartDate", startDate);
															}
															catch
															{
															}
															try
															{
																nd3.ReplaceItemValue("EndDate", mc2.EndDate);
															}
															catch
															{
															}
															try
															{
																nd3.ReplaceItemValue("Subject", mc2.Subject);
															}
															catch
															{
															}
															try
															{
																nd3.ReplaceItemValue("Location", mc2.Location);
															}
															catch
															{
															}
															try
															{
																
																// Recipients are gathered in the same
																// "Name<address>;" form as for mail, but only the To
																// list is stored on the document.
																string recipienttxt = "";
																string recipientcc = "";
																string recipientbcc = "";
																foreach (Aspose.Email.Outlook.MapiRecipient recipient in msg22.Recipients)
																{
																	if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_TO)
																	{
																		recipienttxt += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
																	}
																	if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_CC)
																	{
																		recipientcc += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
																	}
																	if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_BCC)
																	{
																		recipientbcc += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
																	}
																}
																
																nd3.ReplaceItemValue("Body", mc2.Body);
																nd3.ReplaceItemValue("Recipients", recipienttxt);
																nd3.ReplaceItemValue("From", msg22.SenderEmailAddress);
																// This second From write replaces the sender address
																// set on the line before.
																nd3.ReplaceItemValue("From", "Appointment");
																nd3.ReplaceItemValue("Location", mc2.Location);
																object recipients = nd3.GetItemValue("Recipients");
																string sMembers = notesSession.UserName;
																nd3.ReplaceItemValue("SendTo2", "");
																nd3.AppendItemValue("SendTo2", sMembers);
																nd3.ReplaceItemValue("Location", mc2.Location);
																// Send receives the value just read back from the
																// Recipients item. If anything in this block throws,
																// the rest of it is skipped, but the document is
																// still computed, saved and filed below.
																nd3.Send(false, ref recipients);
															}
															catch
															{
															}
															
															// ComputeWithForm runs the form's formulas over the
															// document before saving. With false as its second
															// argument, a validation failure does not raise an
															// error.
															nd3.ComputeWithForm(true, false);
															nd3.Save(true, true, false);
															nd3.PutInFolder(folderName, true);
															nd3 = null;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    string contentName = Path.GetTempPath();
                                                    string bodyKind = "";
                                                    string contentText = "";
                                                    if (msg22.BodyType == Aspose.Email.Outlook.BodyContentType.Html)
                                                    {
                                                        contentName += @"\Testeml.html";
                                                        bodyKind = "initialcontenthtml";
                                                        contentText = msg22.BodyHtml;
                                                    }
                                                    else if (msg22.BodyType == Aspose.Email.Outlook.BodyContentType.PlainText)
                                                    {
                                                        bodyKind = "initialcontenttxt";
                                                        contentName += @"\Testeml.txt";
                                                        contentText = msg22.Body;
                                                    }
                                                    else
                                                    {
                                                        bodyKind = "initialcontentrtf";
                                                        contentName += @"\Testeml.html";
                                                        contentText = msg22.BodyRtf;
                                                    }

                                                    string senderName = msg22.SenderName;
                                                    if (msg22.SenderEmailAddress != "" && msg22.SenderEmailAddress != null)
                                                    {
                                                        senderName = senderName + " <" + msg22.SenderEmailAddress + ">";
                                                    }
                                                    
                                                    string recipienttxt = "";
                                                    string recipientcc = "";
                                                    string recipientbcc = "";
                                                    foreach (Aspose.Email.Outlook.MapiRecipient recipient in msg22.Recipients)
                                                    {
                                                        if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_TO)
                                                        {
                                                            recipienttxt += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
                                                        }
                                                        if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_CC)
                                                        {
                                                            recipientcc += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
                                                        }
                                                        if (recipient.RecipientType == Aspose.Email.Outlook.MapiRecipientType.MAPI_BCC)
                                                        {
                                                            recipientbcc += recipient.DisplayName + "<" + recipient.EmailAddress + ">" + ";";
                                                        }
                                                    }

                                                    NotesStream nsExportSource = notesSession.CreateStream();
                                                    NotesDocument nd2 = notesDatabase.CreateDocument();
                                                    // Mail items become Memo documents whose Body is a
                                                    // MIME entity. Subject, SendTo, CopyTo, BlindCopyTo
                                                    // and From go in as MIME headers on that entity, and
                                                    // the posted date as an ordinary item.
                                                    nd2.ReplaceItemValue("Form", "Memo");

                                                    NotesMIMEEntity mime = nd2.CreateMIMEEntity("Body");
                                                    NotesMIMEHeader header = mime.CreateHeader("Subject");
                                                    header.SetHeaderVal(msg22.Subject);
                                                    header = mime.CreateHeader("SendTo");
                                                    header.SetHeaderVal(recipienttxt);
                                                    header = mime.CreateHeader("CopyTo");
                                                    header.SetHeaderVal(recipientcc);
                                                    header = mime.CreateHeader("BlindCopyTo");
                                                    header.SetHeaderVal(recipientbcc);
                                                    header = mime.CreateHeader("From");
                                                    header.SetHeaderVal(senderName);
                                                    nd2.ReplaceItemValue("PostedDate", msg22.DeliveryTime);
                                                    nsExportSource.WriteText(contentText, Domino.EOL_TYPE.EOL_ANY);
                                                    Domino.MIME_ENCODING encoding = default(Domino.MIME_ENCODING);

                                                    if (bodyKind == "initialcontenthtml")
                                                    {
                                                        mime.SetContentFromText(nsExportSource, "text/html;charset=\"iso-8859-1\"", encoding);
                                                        // ConvertMime is set on the session after an HTML
                                                        // body is loaded and stays set for every later
                                                        // document in the run.
                                                        notesSession.ConvertMime = true;
                                                    }
                                                    else
                                                    {
                                                        mime.SetContentFromText(nsExportSource, "text/plain", Domino.MIME_ENCODING.ENC_NONE);
                                                    }
                                                    nsExportSource.Close();
													if (msg22.Attachments.Count > 0)
													{
														// Attachments go into a separate rich-text item
														// named "Attachment". Each one is first written to
														// the temp folder under its own file name, replacing
														// any file of that name, and then embedded from that
														// path.
														NotesRichTextItem rtItem = nd2.CreateRichTextItem("Attachment");
														foreach (Aspose.Email.Outlook.MapiAttachment attachment in msg22.Attachments)
														{
															try
															{
																string filenamepath = Path.Combine(Path.GetTempPath(), Path.GetFileName(attachment.FileName));
																writeAttachment(filenamepath, attachment.BinaryData);
																rtItem.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", filenamepath, "Attachment");
															}
															catch { }
														}
													}
                                                    // Saved before filing, so PutInFolder places the
                                                    // stored document in the folder enabled above.
                                                    nd2.Save(true, true, false);
                                                    nd2.PutInFolder(folderName, true);
                                                }


                                                if (labelProgress.InvokeRequired) {
                                                    labelProgress.Invoke((MethodInvoker)delegate {
                                                        progressBar1.Value = j1;
                                                        labelProgress.Text = "" + j1 + "/" + counter + ": " + msg22.Subject.ToString() + "...";
                                                    });
    
                                                } else {
    										        progressBar1.Value = j1;
                                                    labelProgress.Text = "" + j1 + "/" + counter + ": " + msg22.Subject.ToString() + "...";
    							                }
                                            }
                                            catch
                                            {
                                            }
										}
									}
								}
								catch
								{
								}

							}
						}
					}
					}
                    // Runs after all modes. It re-enables OK and shows Done on the UI thread, and
                    // only then disposes the destination Outlook store. A cancelled export skips
                    // straight to the disposal.
                    if (cancelExport == 0)
                    if (button2.InvokeRequired) {
                        button2.Invoke((MethodInvoker)delegate {
                            button2.Enabled = true;
                            MessageBox.Show("Done!", "Aspose Export Tool");
                        });
                    } else {
                        button2.Enabled = true;
				        MessageBox.Show("Done!", "Aspose Export Tool");
				    }
                    CloseDestinationPst();
                }
                catch { }
			}
        }
        /// <summary>
        /// Turns a source path into one Notes folder name by removing every occurrence of "\Top of
        /// Personal Folders" and then every backslash. Example: "\Top of Personal
        /// Folders\Inbox\Work" becomes "\Inbox\Work" and then "InboxWork". A path equal to that
        /// prefix becomes empty.
        /// </summary>
        private string GetNotesFolderName(string folderName)
        {
			folderName = folderName.Replace(@"\Top of Personal Folders", "");
			return folderName.Replace(@"\",string.Empty);
		}
        /// <summary>
        /// Writes the bytes to Path, creating the file or truncating an existing one, and returns
        /// true. Any exception, such as a bad path or a null buffer, is printed to the console and
        /// gives false. Neither caller in this file reads the result.
        /// </summary>
        private Boolean writeAttachment(string Path, byte[] Buffer)
        {
            try
            {
                FileStream stream = new FileStream(Path, FileMode.Create, FileAccess.Write);
                stream.Write(Buffer, 0, Buffer.Length);
                stream.Close();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception caught in process: {0}", new object[]
					{
						e.ToString()
					});
                return false;
            }
        }

        /// <summary>
        /// Walks pstFolder one segment at a time from the destination root, reusing folders whose
        /// display name matches and creating the rest. It leaves the deepest folder in
        /// destinationFolder, which is the field the Outlook export writes into.
        /// </summary>
        private string CreateFolderInPst(string pstFolder)
        {
            try
            {
                // The path is split on backslashes. Each segment is looked up among the current
                // folder's children by exact, case-sensitive display name.
                string[] splittedpath = pstFolder.Split('\\');
                FolderInfo folderInfo1 = destpst.RootFolder;

                foreach (string directory in splittedpath)
                {
                    if (destpst != null)
                    {
                        try
                        {
                            IEnumerable<FolderInfo> folders = folderInfo1.EnumerateFolders();
                            bool founded = false;
                            foreach (FolderInfo info in folders)
                            {
                                // There is no break, so when several children share the name, the
                                // last one enumerated is kept.
                                if (info.DisplayName == directory)
                                {
                                    founded = true;
                                    folderInfo1 = info;
                                }
                            }

                            if (!founded)
                            {
                                // A missing segment is added with AddSubFolder's default class. In
                                // the Outlook flow the two-argument overload has just created
                                // every segment, so this pass normally only finds them.
                                folderInfo1 = folderInfo1.AddSubFolder(directory);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Set only after the walk finishes. A segment whose lookup throws is skipped, and
                // the walk continues from the folder reached so far.
                destinationFolder = folderInfo1;
            }
            catch { }
            // If an exception escapes before destinationFolder is first set, this line throws on null.
            return destinationFolder.RetrieveFullPath();
        }

        /// <summary>
        /// A missing file becomes a new Unicode PST, and an existing one is opened for writing, so
        /// items are added beside its current content. With a non-empty name, the store is renamed
        /// and the standard folders are created in a single try, so the first one that throws stops
        /// the rest.
        /// </summary>
        private void CreateDestinationPst(string strOutlookPST, string outlookProfile)
        {
			if (!File.Exists(strOutlookPST))
            {
                destpst = PersonalStorage.Create(strOutlookPST, FileFormatVersion.Unicode);
            }
            else
            {
                destpst = PersonalStorage.FromFile(strOutlookPST, true);
            }
            if (outlookProfile != "")
            {
                destpst.Store.ChangeDisplayName(outlookProfile);
                try
                {
                    destpst.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments);
                    destpst.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                    destpst.CreatePredefinedFolder("Notes", StandardIpmFolder.Notes);
                    destpst.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
                    destpst.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox);
                    destpst.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems);
                    destpst.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                }
                catch { }
            }
        }

        /// <summary>
        /// Disposes the destination store at the end of every run. In the other modes destpst was
        /// never opened here, and the exception that follows is swallowed.
        /// </summary>
        private void CloseDestinationPst()
        {
            try
            {
                destpst.Dispose();
            }
            catch { }
        }

		//Create Folder
		private string CreateFolderInPst(string pstFolder, string containerClass)
        {
            string[] splittedpath = pstFolder.Split('\\');
			
            // Short class names from the source map to their IPF forms, so "Task" becomes
            // "IPF.Task". Any other value, "IPF.Note" included, passes through unchanged.
            if (containerClass == "Appointment" || containerClass == "IPF.Appointment")
            {
                containerClass = "IPF.Appointment";
            }
            else if (containerClass == "StickyNote" || containerClass == "IPF.StickyNote")
            {
                containerClass = "IPF.StickyNote";
            }
            else if (containerClass == "Task" || containerClass == "IPF.Task")
            {
                containerClass = "IPF.Task";
            }
            else if (containerClass == "Journal" || containerClass == "IPF.Journal")
            {
                containerClass = "IPF.Journal";
            }
            else if (containerClass == "Contact" || containerClass == "IPF.Contact")
            {
                containerClass = "IPF.Contact";
            }
			// The walk matches display names like the one-argument overload but never changes
			// destinationFolder, which is why action calls both overloads.
			FolderInfo folderInfo1 = destpst.RootFolder;
            foreach (string directory in splittedpath)
            {
                if (destpst != null)
                {
                    try
                    {
                        IEnumerable<FolderInfo> folders = folderInfo1.EnumerateFolders();
                        bool founded = false;
                        foreach (FolderInfo info in folders)
                        {
                            if (info.DisplayName == directory)
                            {
                                founded = true;
                                folderInfo1 = info;
                            }
                        }

                        if (!founded)
                        {
                            // The class is chosen from the folder name only while containerClass is
                            // still empty. The first choice then sticks for every later segment,
                            // so in "\Inbox\Contacts" both folders get IPF.Note.
                            if (containerClass == "")
                            {
                                if (directory == "Inbox")
                                {
                                    containerClass = "IPF.Note";
                                }
                                else if (directory == "Contacts")
                                {
                                    containerClass = "IPF.Contact";
                                }
                                else if (directory == "Calendar")
                                {
                                    containerClass = "IPF.Appointment";
                                }
                                else if (directory == "Notes")
                                {
                                    containerClass = "IPF.StickyNote";
                                }
                                else if (directory == "Journal")
                                {
                                    containerClass = "IPF.Journal";
                                }
                                else if (directory == "Tasks")
                                {
                                    containerClass = "IPF.Task";
                                }
                                else
                                {
                                    containerClass = "IPF.Note";
                                }
                            }
                            // New folders get containerClass. With a source class of "IPF.Task",
                            // every missing segment of the path, parents included, is created as a
                            // task folder.
                            folderInfo1 = folderInfo1.AddSubFolder(directory, containerClass);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Returns the root folder's path, not the path of the folder reached.
            return destpst.RootFolder.RetrieveFullPath();
		}

		/// <summary>
		/// Writes filename as a LumiSoft MIME message, in this order: addresses, date and subject
		/// on the main entity, then attachment parts read from disk, then one body part. Each
		/// section has its own catch, so a bad address list or attachment drops only that section.
		/// A failing final write is swallowed too, and filename is returned either way.
		/// </summary>
		private string CreateEmlFile(string filename, string hasHeader, string expBody, string bodyKind, 
        		                                       string attachmentPaths, string importFrom,
        		                                       string importSendTo, string importCCTo, string importBCCTo,
        		                                       string postedDate, string subject)
        {
            string att = "";
            try
            {
                var message2 = new Mime();

                MimeEntity mainEntity = message2.MainEntity;

                // To is always created, even when empty. From, Cc and Bcc are created only when
                // their strings are non-empty.
                mainEntity.To = new AddressList();

                importSendTo.Trim();

                if ((importSendTo != ""))
                {
                    try
                    {
                        string[] strSendTos = System.Text.RegularExpressions.Regex.Split(importSendTo, ";");

                        foreach (string entry in strSendTos)
                        {
                            if (entry != "")
                            {
                                string[] strSendToInner = System.Text.RegularExpressions.Regex.Split(entry, "<");
                                int pi1 = strSendToInner.Length;
                                string importDisplayName = "";
                                string importEmailAddress = "";
                                if (pi1 == 1)
                                {
                                    // An entry without "<" is taken whole as the address.
                                    mainEntity.To.Add(new MailboxAddress(entry));
                                }
                                else
                                {
                                    if (pi1 > 1)
                                    {
                                        importDisplayName = strSendToInner[0];
                                        importEmailAddress = strSendToInner[1];
                                        importEmailAddress = importEmailAddress.Replace(">", "");
                                    }

                                    // When name and address are the same text, the mailbox is
                                    // built from that one value.
                                    if (importDisplayName == importEmailAddress)
                                    {
                                        mainEntity.To.Add(new MailboxAddress(importDisplayName));
                                    }
                                    else
                                    {
                                        mainEntity.To.Add(new MailboxAddress(importDisplayName, importEmailAddress));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
                if ((importFrom != ""))
                {
                    try
                    {
                        mainEntity.From = new AddressList();
                        importFrom.Trim();
                        string[] strSendTos = System.Text.RegularExpressions.Regex.Split(importFrom, ";");

                        foreach (string entry in strSendTos)
                        {
                            if (entry != "")
                            {
                                string[] strSendToInner = System.Text.RegularExpressions.Regex.Split(entry, "<");
                                int pi1 = strSendToInner.Length;
                                if (pi1 == 1)
                                {
                                    mainEntity.From.Add(new MailboxAddress(entry));
                                }
                                else
                                {
                                    string importDisplayName = "";
                                    string importEmailAddress = "";
                                    if (pi1 > 1)
                                    {
                                        importDisplayName = strSendToInner[0];
                                        importEmailAddress = strSendToInner[1];
                                        importEmailAddress = importEmailAddress.Replace(">", "");
                                    }

                                    if (importDisplayName == importEmailAddress)
                                    {
                                        mainEntity.From.Add(new MailboxAddress(importDisplayName));
                                    }
                                    else
                                    {
                                        mainEntity.From.Add(new MailboxAddress(importDisplayName, importEmailAddress));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
                // Cc, and Bcc below, are parsed exactly like To. Each has its own try, so a
                // failure in one leaves the other lists intact.
                if ((importCCTo != ""))
                {
                    try
                    {
                        mainEntity.Cc = new AddressList();
                        importCCTo.Trim();
                        string[] strSendTos = System.Text.RegularExpressions.Regex.Split(importCCTo, ";");

                        foreach (string entry in strSendTos)
                        {
                            if (entry != "")
                            {
                                string[] strSendToInner = System.Text.RegularExpressions.Regex.Split(entry, "<");

                                int pi1 = strSendToInner.Length;

                                if (pi1 == 1)
                                {
                                    mainEntity.Cc.Add(new MailboxAddress(entry));
                                }
                                else
                                {
                                    string importDisplayName = "";
                                    string importEmailAddress = "";
                                    if (pi1 > 1)
                                    {
                                        importDisplayName = strSendToInner[0];
                                        importEmailAddress = strSendToInner[1];
                                        importEmailAddress = importEmailAddress.Replace(">", "");
                                    }

                                    if (importDisplayName == importEmailAddress)
                                    {
                                        mainEntity.Cc.Add(new MailboxAddress(importDisplayName));
                                    }
                                    else
                                    {
                                        mainEntity.Cc.Add(new MailboxAddress(importDisplayName, importEmailAddress));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
                if ((importBCCTo != ""))
                {
                    try
                    {
                        mainEntity.Bcc = new AddressList();
                        importBCCTo.Trim();
                        string[] strSendTos = System.Text.RegularExpressions.Regex.Split(importBCCTo, ";");

                        foreach (string entry in strSendTos)
                        {
                            if (entry != "")
                            {
                                string[] strSendToInner = System.Text.RegularExpressions.Regex.Split(entry, "<");

                                int pi1 = strSendToInner.Length;

                                if (pi1 == 1)
                                {
                                    mainEntity.Bcc.Add(new MailboxAddress(entry));
                                }
                                else
                                {
                                    string importDisplayName = "";
                                    string importEmailAddress = "";
                                    if (pi1 > 1)
                                    {
                                        importDisplayName = strSendToInner[0];
                                        importEmailAddress = strSendToInner[1];
                                        importEmailAddress = importEmailAddress.Replace(">", "");
                                    }

                                    if (importDisplayName == importEmailAddress)
                                    {
                                        mainEntity.Bcc.Add(new MailboxAddress(importDisplayName));
                                    }
                                    else
                                    {
                                        mainEntity.Bcc.Add(new MailboxAddress(importDisplayName, importEmailAddress));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
                if ((postedDate != null) && (postedDate != ""))
                {
                    try
                    {
                        // The text came from DateTime.ToString in this same process, so Parse
                        // reads it with the same culture. Text it cannot read leaves Date unset.
                        mainEntity.Date = DateTime.Parse(postedDate);
                    }
                    catch { }
                }
                if (subject != null)
                {
                    mainEntity.Subject = subject;
                }

                //import atts
                try
                {
                    // The main entity becomes multipart/mixed. Attachments are added before the
                    // body, so the body part ends up as the last child.
                    mainEntity.ContentType = MediaType_enum.Multipart_mixed;
                    if (attachmentPaths != "")
                    {
                        string[] strSendTos = System.Text.RegularExpressions.Regex.Split(attachmentPaths, ";");

                        foreach (string attachmentPath in strSendTos)
                        {
                            if (attachmentPath != "")
                            {
                                // Each path becomes a base64 application/octet-stream part named
                                // by its file name. DataFromFile reads the file at this point, so
                                // the written attachment files must still exist when this runs.
                                att = System.IO.Path.GetFileName(attachmentPath);

                                MimeEntity newEntity = mainEntity.ChildEntities.Add();
                                newEntity.ContentType = MediaType_enum.Application_octet_stream;
                                newEntity.ContentDisposition = ContentDisposition_enum.Attachment;
                                newEntity.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                                newEntity.ContentDisposition_FileName = att;
                                newEntity.DataFromFile(attachmentPath);
                            }
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    // The HTML marker fills an HTML body part. The plain-text and RTF markers fill a
                    // plain-text part, as the Lotus Notes export stores an RTF body.
                    MimeEntity messageEntity = mainEntity.ChildEntities.Add();
                    if (bodyKind == @"initialcontenttxt" || bodyKind == @"initialcontentrtf")
                    {
                        // Both text parts use quoted-printable and inline disposition. A bodyKind
                        // that matches neither marker leaves the part just added without content.
                        messageEntity.ContentType = MediaType_enum.Text_plain;
                        messageEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        messageEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        messageEntity.DataText = expBody;
                    }
                    else if (bodyKind == @"initialcontenthtml")
                    {
                        messageEntity.ContentType = MediaType_enum.Text_html;
                        messageEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        messageEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        messageEntity.DataText = expBody;
                    }
                }
                catch { }
                message2.ToFile(filename);
            }
            catch { }
            return filename;
        }
		
        /// <summary>
        /// Reads a file one character at a time as UTF-8, honouring a byte-order mark, and drops
        /// NUL characters, so the text "a\0b" comes back as "ab".
        /// </summary>
        private static string readFile(string filename)
        {
            StreamReader objStreamReader = new StreamReader(filename, Encoding.UTF8, true);

            String text = "";

            Char c;
            int i = 0;

            do
            {
                c = (Char)objStreamReader.Read();
                if (Convert.ToInt32(c) != 0)
                {
                    text = text + c;

                }
                i++;
            }
            while (objStreamReader.EndOfStream != true);

            objStreamReader.Close();
            objStreamReader.Dispose();

            return (text);
        }

        /// <summary>
        /// Decodes base64 text to bytes and reads them as UTF-8. Text that is not valid base64
        /// makes Convert throw FormatException to the caller.
        /// </summary>
        private string base64Decode(string data)
        {
            byte[] encData_byte = Convert.FromBase64String(data);
            string decodedString = Encoding.UTF8.GetString(encData_byte);

            return decodedString;
        }

        /// <summary>
        /// Returns the first element, as text, of a value expected to be an object array, and an
        /// empty string for null. A value that is not an array throws InvalidCastException, and an
        /// empty array throws IndexOutOfRangeException.
        /// </summary>
        private static string GetFirstValue(object strSendTo)
        {
            if (strSendTo == null)
            {
                return "";
            }
            else
            {
                object[] a = (object[])strSendTo;
                return a[0].ToString();
            }
        }
		
		/// <summary>
		/// Depth-first, pre-order search for a node whose FullPath equals sNodeName, returning the
		/// first match or null. FullPath joins node texts with the tree's PathSeparator, so the
		/// name must include every ancestor.
		/// </summary>
		private TreeNode FindNodeByName(TreeNodeCollection tnc, string sNodeName)
        {

            TreeNode tnRetNode = null;

            foreach (TreeNode tn in tnc)
            {

                if (tn.FullPath == sNodeName)
                {
                    return (tn);
                }
                else if (tn.Nodes.Count > 0)
                {
                    tnRetNode = FindNodeByName(tn.Nodes, sNodeName);
                }
                if (tnRetNode != null) return tnRetNode;

            }
            return null;
        }
        
		/// <summary>
		/// Lets the user pick the output folder. On OK it becomes outpath and is shown in the
		/// disabled text box. A cancelled dialog leaves the previous outpath in place.
		/// </summary>
		void button3_Click(object sender, EventArgs e)
      	{
          	FolderBrowserDialog folderDlg = new FolderBrowserDialog();
          	DialogResult result = folderDlg.ShowDialog();
          	if (result == DialogResult.OK)
          	{
              	outpath = folderDlg.SelectedPath;
              	textBox1.Text = outpath;
          	}
		}

		private string CreateUniqueFileName(string filename)
		{
			// The filename argument is not used; the name always comes from outpath and
			// DestinationStoreName. If that file exists, the current date and time are appended
			// with their colons and slashes removed, so 12/13/2026 10:15:30 contributes
			// "12132026 101530".
			string ret = outpath + "\\" + DestinationStoreName + ".nsf";
			if (File.Exists(ret) == true)
			{
				string uniquepart;
				DateTime dt = System.DateTime.Now;
				uniquepart = dt.ToString();
				uniquepart = uniquepart.Replace(@":", "").Replace(@"/", "");
				ret = outpath + "\\" + DestinationStoreName + uniquepart + ".nsf";
			}
			return ret;
		}
		/// <summary>
		/// Same scheme as the one-argument overload, plus a suffix. For store "Mail" under "C:\Out"
		/// the address book is "C:\Out\Mail_AddressBook.nsf", and if that file exists the time
		/// stamp goes before the suffix, as in "C:\Out\Mail&lt;stamp&gt;_AddressBook.nsf". Each
		/// file is checked on its own, so the mail and contact databases can get different names.
		/// </summary>
		private string CreateUniqueFileName(string filename, bool isAddressbook)
		{
			string additional = "";
			if (isAddressbook)
			{
				additional = "_AddressBook";
			}
			string ret = outpath + "\\" + DestinationStoreName + additional + ".nsf";
			if (File.Exists(ret) == true)
			{
				string uniquepart;
				DateTime dt = System.DateTime.Now;
				uniquepart = dt.ToString();
				uniquepart = uniquepart.Replace(@":", "").Replace(@"/", "");
				ret = outpath + "\\" + DestinationStoreName + uniquepart + additional + ".nsf";
			}
			return ret;
		}
		/// <summary>
		/// Selects the branch that copies items into a new or existing PST file.
		/// </summary>
		void radioButton1_CheckedChanged(object sender, EventArgs e)
		{
			param = "OUTLOOK";
		}
		void checkBox2_CheckedChanged2(object sender, EventArgs e)
		{
			param = ".html";
		}
		void checkBox3_CheckedChanged2(object sender, EventArgs e)
		{
			param = ".rtf";
		}
		/// <summary>
		/// Selects the branch that saves every item as an .OFT file in directories mirroring the
		/// source paths.
		/// </summary>
		void radioButton3_CheckedChanged(object sender, EventArgs e)
		{
			param = "EML";
		}
		void checkBox5_CheckedChanged(object sender, EventArgs e)
		{
			param = ".msg";
		}

		void button4_Click(object sender, EventArgs e)
      	{
          	// On Yes, cancelExport is set to 1, which ends a running export before its next folder
          	// or item, and the form closes. Errors, including a null thread, are swallowed.
          	DialogResult result = MessageBox.Show("Do you want to exit the Conversion?", "Aspose - Software Conversion", 
				MessageBoxButtons.YesNo);
			
			if (result == DialogResult.Yes)
          	{
          		cancelExport = 1;
          		
          		try {
          			if (newthread_action.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString())
          			{
          				if (newthread_action != null)
			            {
			                newthread_action.Suspend();
			                newthread_action2 = null;
			            }
          			}
          		} catch {}
          		
          		Close();
          	}
		}
		/// <summary>
		/// Runs on every close, including the Close calls from OK and Cancel, and repeats Cancel's
		/// thread check. Every exception is swallowed, and e.Cancel is never set, so closing always
		/// goes ahead.
		/// </summary>
		void ExportData_FormClosing(object sender, FormClosingEventArgs e)
		{
          		try {
          			if (newthread_action.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString())
          			{
          				
          				if (newthread_action != null)
			            {
			                newthread_action.Suspend();
			                newthread_action2 = null;
			            }
          			}
          		} catch {}
		}
		/// <summary>
		/// Selects the branch that writes into Notes databases, the same mode the constructor sets.
		/// </summary>
		void radioButton4_CheckedChanged(object sender, EventArgs e)
		{
			param = "LOTUSNOTES";
		}
        /// <summary>
        /// 0 while an export may run and 1 after Cancel is confirmed. action polls it before each
        /// folder and each item, and OK resets it for the next run.
        /// </summary>
        int cancelExport;

    #endregion
    }
}
