/*
 * A four-page wizard builds a desktop gadget from a template folder and saves it as a zip. OnLoad
 * lists the subfolders of Templates next to the executable. Selecting one makes OnSelectionChange
 * read its schema.xml, build editors for properties, images and placeholders, and reset the shared
 * maps CustomProperties, replaceImages and allPlaceholders. Next_Click and Back_Click switch the
 * stacked page panels and regenerate the work folder through CopyDirectory, which substitutes
 * those maps into each text file. Pages 2 and 3 edit a live preview of gadget.html, and OK_Click
 * zips the work folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using System.Xml;

namespace GadgetBuilder
{
	/// <summary>
	/// The wizard form; Result holds the gadget description assembled from the chosen template's
	/// schema.
	/// </summary>
	public class NewGadget : Form
	{
		/// <summary>
		/// A named slot in template HTML, written as an HTML comment holding its id, that renders
		/// as nothing, a linked text or a linked image.
		/// </summary>
		private class Placeholder
		{
			public enum PlaceholderType {
				PH_NONE = 0,
				PH_IMAGE,
				PH_TEXT
			};

			private PlaceholderType type;
			private string link;
			private string imgSrc;
			private string text;
			private string id;

			public PlaceholderType Type
			{
				get { return type; }
				set { type = value; }
			}

			public string Link
			{
				get { return link; }
				set { link = value; }
			}

			public string ImgSrc
			{
				get { return imgSrc; }
				set { imgSrc = value; }
			}

			public string Text
			{
				get { return text; }
				set { text = value; }
			}

			/// <summary>
			/// Builds markup by concatenation, where a null Link, Text or ImgSrc becomes empty;
			/// e.g. PH_TEXT with Link "a.htm" and Text "Hi" gives &lt;A href='a.htm'&gt;&lt;FONT
			/// class='placeholdertext'&gt;Hi&lt;/FONT&gt;&lt;/A&gt;.
			/// </summary>
			public string Html
			{
				get
				{
					switch (Type)
					{
						case PlaceholderType.PH_NONE:
							return "";
						case PlaceholderType.PH_TEXT:
							return "<A href='" + Link + "'><FONT class='placeholdertext'>" + Text + "</FONT></A>";
						case PlaceholderType.PH_IMAGE:
							return "<A href='" + Link + "'><IMG class='placeholderimage' src='" + ImgSrc  + "'></A>";
						default:
							return "";
					}
				}
			}

			public string Id
			{
				get { return id; }
				set { id = value; }
			}
		}

		/// <summary>
		/// OnSelectionChange replaces this object on every template selection, so read it after the
		/// wizard has finished.
		/// </summary>
		public Gadget Result
		{
			get { return result; }
		}

		/// <summary>
		/// Maps each template token (a property's "template" attribute) to its current value;
		/// CopyFileWithProcessing replaces every key literally in text files.
		/// </summary>
		private Dictionary<string,string> CustomProperties;
		/// <summary>
		/// Image id to the text box showing that image's current file name; selectimage_click
		/// updates the box after a swap.
		/// </summary>
		private Dictionary<string,TextBox> fileNameBoxes = new Dictionary<string,TextBox>();
		private XmlDocument schemaDocument = null;

		/// <summary>
		/// Placeholders keyed by id; a duplicate id in the schema overwrites the earlier entry.
		/// </summary>
		private Dictionary<string,Placeholder> allPlaceholders = new Dictionary<string,Placeholder>();
		/// <summary>
		/// Image id to the original and new file names; ProcessImagesInFile rewrites references
		/// from one to the other.
		/// </summary>
		private Dictionary<string,ImageReplacement> replaceImages = new Dictionary<string,ImageReplacement>();

		private Gadget result = new Gadget();

		private class ImageReplacement
		{
			public string originalName = "";
			public string newName = "";
			public string fullNewFileName = "";
		}

		/// <summary>
		/// Set by r_CheckedChanged; the editing handlers on page 3 write into this object and
		/// re-render it in the preview.
		/// </summary>
		Placeholder currentlySelectedPlaceholder = null;

		/// <summary>
		/// True only while page 4 is being generated, so that ProcessPreviewsInFile strips
		/// preview-only blocks from the final files.
		/// </summary>
		bool removePreviews = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel page1;
		private System.Windows.Forms.PictureBox previewBox;
		private System.Windows.Forms.TableLayoutPanel propertiesTable;
		private System.Windows.Forms.ListView templateList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button Cancel;
		private System.Windows.Forms.Button OK;
		private System.Windows.Forms.ToolTip toolTips;
		private System.Windows.Forms.Button Next;
		private System.Windows.Forms.Panel page2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.WebBrowser previewBrowser;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TableLayoutPanel imagesTable;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox browseImage;
		private System.Windows.Forms.Panel previewPanel;
		private System.Windows.Forms.Panel page3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TableLayoutPanel placeholdersPanel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox placeholderContents;
		private System.Windows.Forms.Button phImageBrowse;
		private System.Windows.Forms.TextBox phTextValue;
		private System.Windows.Forms.RadioButton phTypeImage;
		private System.Windows.Forms.RadioButton phTypeText;
		private System.Windows.Forms.TextBox phLink;
		private System.Windows.Forms.RadioButton phTypeEmpty;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox phImageValue;
		private System.Windows.Forms.Panel page4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.RadioButton optionSaveGadget;
		private System.Windows.Forms.RadioButton optionInstallGadget;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button Back;
		private System.Windows.Forms.LinkLabel trialLink;
		private System.Windows.Forms.TextBox descriptionBox;
		private System.Windows.Forms.Button helpButton;

		public NewGadget()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns false when the save dialog is cancelled, so OK_Click keeps the wizard open; with
		/// install set, the saved file is opened through the shell so its registered handler runs.
		/// </summary>
		private bool SaveGadget(bool install)
		{
			// Show Save Zip dialog box
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Title = "Save gadget";
			dialog.AddExtension = true;
			dialog.DefaultExt = "gadget";
			dialog.Filter = "Windows gadgets (*.gadget)|*.gadget";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Convert into Zip archive
				FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip();

				// Create a zip file
				string zipName = dialog.FileName;
				string dir = MainForm.GetWorkFolder();
				// Recursion is on so subfolders such as images/ are included in the archive.
				fz.CreateZip(zipName, dir, true, "");

				if (install)
					System.Diagnostics.Process.Start(dialog.FileName);
				return true;
			}
			return false;
		}

		/// <summary>
		/// If neither option is checked the form closes without saving; a cancelled save returns
		/// early and leaves the wizard on page 4.
		/// </summary>
		private void OK_Click(object sender, EventArgs e)
		{
			if (optionInstallGadget.Checked)
			{
				if (!SaveGadget(true))
					return;
				System.Windows.Forms.MessageBox.Show("Gadget has been created and saved");
			}
			else if (optionSaveGadget.Checked)
			{
				if (!SaveGadget(false))
					return;
				System.Windows.Forms.MessageBox.Show("Gadget has been created and saved");
			}
			Close();
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Shows the trial dialog modally before the template list is filled; GetDirectories throws
		/// if the Templates folder is absent.
		/// </summary>
		private void OnLoad(object sender, EventArgs e)
		{
			if (Properties.Settings.Default.ShowTrialWindow)
			{
				TrialForm tf = new TrialForm();
				tf.ShowDialog();
			}
			trialLink.Visible = true;
			previewBox.SendToBack();
			page1.BringToFront();

			// Browse available templates
			string dir = GetType().Assembly.CodeBase;
			dir = Path.GetDirectoryName(new Uri(dir).LocalPath) + "/Templates";

			string[] templates = Directory.GetDirectories(dir);

			for (int i = 0; i < templates.Length; i++)
			{
				// Keeps the text after the last slash or backslash, e.g. "C:\App/Templates\Clock"
				// gives "Clock".
				string templateName = templates[i].Substring(templates[i].LastIndexOfAny(new char[]{'\\','/'}) + 1);
				templateList.Items.Add(templateName);
			}
		}

		/// <summary>
		/// Turns the schema's files element into an IncludeFile tree, recursing through child nodes
		/// and carrying the folder path down.
		/// </summary>
		private IncludeFile GenerateFileSystem(XmlNode root, string path)
		{
			IncludeFile file = new IncludeFile();
			// A node without a type attribute throws here and is ignored, leaving realtype unset.
			try
			{
				file.realtype = root.Attributes["type"].Value;
			}
			catch (Exception)
			{
			}
			file.FilePath = path;

			// File elements are leaves and return before the child loop.
			if (root.Name == "file")
			{
				file.FileName = root.Attributes["name"].Value;
				file.FilePath = file.FilePath + "/" + file.FileName;

				if (root.Attributes["type"] != null)
				{
					switch (root.Attributes["type"].Value)
					{
						case "options":
						case "gadget":
						case "preview":
							file.ReadOnly = true;
							break;
					}
				}

				// Matches the end of the name without a dot, e.g. "index.html" is HTML, "app.js"
				// TEXT and "logo.png" BINARY; .xml falls to BINARY here although CopyDirectory
				// processes it as text.
				if (file.FileName.EndsWith("htm", StringComparison.CurrentCultureIgnoreCase) || file.FileName.EndsWith("html", StringComparison.CurrentCultureIgnoreCase))
				{
					file.FileType = IncludeFile.TypeOfFile.HTML;
				}
				else if (file.FileName.EndsWith("js", StringComparison.CurrentCultureIgnoreCase) || file.FileName.EndsWith("css", StringComparison.CurrentCultureIgnoreCase))
				{
					file.FileType = IncludeFile.TypeOfFile.TEXT;
				}
				else
				{
					file.FileType = IncludeFile.TypeOfFile.BINARY;
				}

				return file;
			}
			else if (root.Name == "files")
			{
				file.FileType = IncludeFile.TypeOfFile.FOLDER;
				file.FileName = "Gadget";
				file.ReadOnly = true;
			}
			else if (root.Name == "path")
			{
				file.FileType = IncludeFile.TypeOfFile.FOLDER;
				file.FileName = root.Attributes["name"].Value;
				file.ReadOnly = true;
			}

			foreach (XmlNode node in root.ChildNodes)
			{
				file.Contents.Add(GenerateFileSystem(node, path + ((root.Name == "path") ? ("/" + file.FileName) : "")));
			}

			return file;
		}

		/// <summary>
		/// Also called with null arguments from ChoosePage(1); it returns unless exactly one
		/// template is selected, then rebuilds all per-template state.
		/// </summary>
		private void OnSelectionChange(object sender, EventArgs e)
		{
			if (templateList.SelectedItems.Count != 1)
				return;

			allPlaceholders.Clear();
			replaceImages.Clear();
			fileNameBoxes.Clear();

			CustomProperties = new Dictionary<string,string>();

			result = new Gadget();

			// Select template
			string fileName = GetType().Assembly.CodeBase;
			fileName = Path.GetDirectoryName(new Uri(fileName).LocalPath) + "/Templates/" + templateList.SelectedItems[0].Text + "/schema.xml";

			// Load schema document
			schemaDocument = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading the
			// schema.
			schemaDocument.XmlResolver = null;
			schemaDocument.Load(fileName);

			// A schema without a description element makes this line throw.
			descriptionBox.Text = schemaDocument.GetElementsByTagName(@"description")[0].InnerText;

			XmlNodeList pageList = schemaDocument.GetElementsByTagName("page");
			foreach (XmlNode pageNode in pageList)
			{
				// Each page element's type keys the size maps; SelectImagesPage later reads the
				// "gadget" entry, so that page type must be present.
				result.Height[pageNode.Attributes["type"].Value] = int.Parse(pageNode.Attributes["height"].Value);
				result.Width[pageNode.Attributes["type"].Value] = int.Parse(pageNode.Attributes["width"].Value);
			}

			XmlNodeList gadgetElements = schemaDocument.GetElementsByTagName("gadget");

			// preview.png is expected beside schema.xml.
			previewBox.Load(fileName.Replace("schema.xml", "preview.png"));

			// File properties
			XmlNodeList files = schemaDocument.GetElementsByTagName("files");
			// Stored as a file URI, so every FilePath in the tree is a URI, not a plain path.
			string workFolder = new Uri(MainForm.GetWorkFolder()).AbsoluteUri;
			result.RootDirectory = GenerateFileSystem(files[0], workFolder);

			// Replacement properties
			propertiesTable.SuspendLayout();
			propertiesTable.Controls.Clear();
			XmlNodeList properties = schemaDocument.GetElementsByTagName(@"property");
			// Row i holds the label in column 0, the editor in column 1 and the help button in
			// column 2.
			for (int i = 0; i < properties.Count; i++)
			{
				// The default is seeded first so a property the user never touches is still
				// substituted.
				CustomProperties[properties[i].Attributes["template"].Value] = properties[i].Attributes["default"].Value;

				Label lx = new Label();
				lx.Text = properties[i].Attributes["name"].Value;
				lx.Anchor = AnchorStyles.Left | AnchorStyles.Right;
				propertiesTable.Controls.Add(lx, 0, i);

				Button b = new Button();
				// Each button gets its own clone of the hidden icon rather than sharing one Image
				// instance.
				b.BackgroundImage = (Image)pictureBox1.Image.Clone();
				b.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				b.FlatStyle = FlatStyle.Popup;
				b.FlatAppearance.BorderSize = 0;
				b.BackgroundImageLayout = ImageLayout.Center;
				propertiesTable.Controls.Add(b, 2, i);
				// The description is shown in descriptionBox by b_Click and also used as the
				// tooltip.
				b.Tag = properties[i].Attributes["description"].Value;
				b.Click += new EventHandler(b_Click);
				toolTips.SetToolTip(b, (string)b.Tag);

				// An unknown type gets no editor but still has its default in CustomProperties.
				switch (properties[i].Attributes["type"].Value)
				{
					case "text":
						TextBox t = new TextBox();
						t.Anchor = AnchorStyles.Left | AnchorStyles.Right;
						// Text and Checked are set before the change handlers are attached, so
						// building the editors fires no handler.
						t.Text = properties[i].Attributes["default"].Value;
						t.Tag = properties[i].Attributes["template"].Value;
						t.TextChanged+=new EventHandler(txt_TextChanged);
						propertiesTable.Controls.Add(t, 1, i);
						break;
					case "checkbox":
						CheckBox chk = new CheckBox();
						chk.Anchor = AnchorStyles.Left | AnchorStyles.Right;
						chk.Tag = properties[i].Attributes["template"].Value;
						// Only the exact default "true" starts checked; later values are stored as
						// "True" or "False".
						chk.Checked = "true".Equals(properties[i].Attributes["default"].Value);
						chk.CheckedChanged += new EventHandler(chk_CheckedChanged);
						propertiesTable.Controls.Add(chk, 1, i);
						break;
					case "list":
						ComboBox c = new ComboBox();
						c.Anchor = AnchorStyles.Left | AnchorStyles.Right;
						c.Tag = properties[i].Attributes["template"].Value;
						// Each child's first child node value, its text, becomes one list entry.
						foreach (XmlNode item in properties[i].ChildNodes)
							c.Items.Add(item.FirstChild.Value);
						c.DropDownStyle = ComboBoxStyle.DropDownList;
						c.SelectedValue = properties[i].Attributes["default"].Value;
						c.TextChanged+=new EventHandler(cmb_TextChanged);
						propertiesTable.Controls.Add(c, 1, i);
						break;
				}
			}
			propertiesTable.ResumeLayout();

			// Image properties
			XmlNodeList images = schemaDocument.GetElementsByTagName(@"image");
			fileNameBoxes.Clear();
			imagesTable.Controls.Clear();
			for (int i = 0; i < images.Count; i++)
			{
				XmlNode img = images[i];
				string textCaption = img.Attributes["text"].Value;
				// The image's id is resolved to the file element in the schema, whose name is
				// shown as the starting file name.
				string name = GetFileNodeById(schemaDocument, img.Attributes["id"].Value).Attributes["name"].Value;

				Label lx = new Label();
				lx.Text = textCaption;
				lx.Anchor = AnchorStyles.Left | AnchorStyles.Right;
				imagesTable.Controls.Add(lx, 0, i);

				TextBox fileNameBox = new TextBox();
				fileNameBox.Text = name;
				fileNameBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
				imagesTable.Controls.Add(fileNameBox, 1, i);

				Button changeBtn = new Button();
				changeBtn.BackgroundImage = (Image)browseImage.Image.Clone();
				changeBtn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				changeBtn.FlatStyle = FlatStyle.Popup;
				changeBtn.FlatAppearance.BorderSize = 0;
				changeBtn.BackgroundImageLayout = ImageLayout.Center;
				imagesTable.Controls.Add(changeBtn, 2, i);
				changeBtn.Tag = img.Attributes["id"].Value;
				changeBtn.Click += new EventHandler(selectimage_click);

				// Keyed by the same id as the button tag, so selectimage_click can find its text
				// box.
				fileNameBoxes[(string)changeBtn.Tag] = fileNameBox;
			}

			// Placeholders
			XmlNodeList placeholders = schemaDocument.GetElementsByTagName(@"placeholder");
			placeholdersPanel.Controls.Clear();
			allPlaceholders.Clear();

			for (int i = 0; i < placeholders.Count; i++)
			{
				RadioButton rb = new RadioButton();
				rb.Text = placeholders[i].Attributes["text"].Value;
				rb.Anchor = AnchorStyles.Left | AnchorStyles.Right;
				rb.Tag = placeholders[i].Attributes["id"].Value;
				placeholdersPanel.Controls.Add(rb, 0, i);
				rb.CheckedChanged += new EventHandler(r_CheckedChanged);

				// The first placeholder is the logo slot; its radio is disabled so it cannot be
				// edited.
				if (i == 0)
					rb.Enabled = false;

				Placeholder ph = new Placeholder();
				ph.Type = Placeholder.PlaceholderType.PH_NONE;
				ph.Id = placeholders[i].Attributes["id"].Value;

				if (placeholders[i].Attributes["link"] != null)
					ph.Link = placeholders[i].Attributes["link"].Value;

				// A default of "image" requires a src attribute; "text" reuses the radio caption
				// as the placeholder text.
				if (placeholders[i].Attributes["default"] != null)
				{
					switch (placeholders[i].Attributes["default"].Value)
					{
						case "image":
							ph.Type = Placeholder.PlaceholderType.PH_IMAGE;
							ph.ImgSrc = placeholders[i].Attributes["src"].Value;
							break;
						case "text":
							ph.Type = Placeholder.PlaceholderType.PH_TEXT;
							ph.Text = placeholders[i].Attributes["text"].Value;
							break;
					}
				}

				// The logo slot is forced to a linked image; ImgSrc is an absolute path, so
				// CopyAllPlaceholderImages copies it into images/.
				if (i == 0) // Logo
				{
					string licenseLogoPath = Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath) + "/trial_logo.gif";

					phImageValue.Text = "images/" + Path.GetFileName(licenseLogoPath);
                    ph.Link = "http://www.widgetforge.example/";
					ph.Type = Placeholder.PlaceholderType.PH_IMAGE;
					ph.ImgSrc = licenseLogoPath;
				}

				allPlaceholders[placeholders[i].Attributes["id"].Value] = ph;
			}
		}

		/// <summary>
		/// Loads the chosen placeholder into the editor fields and sets the type radio to match.
		/// </summary>
		void r_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton sourceControl = (RadioButton)sender;

			string placeholder = (string)sourceControl.Tag;

			Placeholder ph = allPlaceholders[placeholder];

			// Set before the fields change, because the field handlers write back into whichever
			// placeholder is current.
			currentlySelectedPlaceholder = ph;

			placeholderContents.Enabled = true;

			// Assigning these raises their TextChanged handlers, which store the same values back
			// into ph.
			phTextValue.Text = ph.Text;
			phImageValue.Text = ph.ImgSrc;
			phLink.Text = ph.Link;

			phTextValue.Enabled = false;
			phImageValue.Enabled = false;
			phImageBrowse.Enabled = false;

			// Checking a type radio raises OnPlaceholderTypeChange, which re-renders this
			// placeholder in the preview.
			switch (ph.Type)
			{
				case Placeholder.PlaceholderType.PH_NONE:
					phTypeEmpty.Checked = true;
					break;
				case Placeholder.PlaceholderType.PH_IMAGE:
					phImageValue.Enabled = true;
					phImageBrowse.Enabled = true;
					phTypeImage.Checked = true;
					break;
				case Placeholder.PlaceholderType.PH_TEXT:
					phTypeText.Checked = true;
					phTextValue.Enabled = true;
					break;
			}
		}

		/// <summary>
		/// Linear scan of every file element for the first matching id; returns null when none
		/// matches, and callers use the result directly.
		/// </summary>
		XmlNode GetFileNodeById(XmlDocument doc, string id)
		{
			XmlNodeList fileReplacements = doc.GetElementsByTagName(@"file");

			foreach (XmlNode node in fileReplacements)
			{
				if (node.Attributes["id"]!=null && id.Equals(node.Attributes["id"].Value))
				{
					return node;
				}
			}

			return null;
		}

		/// <summary>
		/// Swaps a template image: copies the chosen file into the work images folder under its own
		/// name, records the rename and updates the preview and text box.
		/// </summary>
		void selectimage_click(object sender, EventArgs e)
		{
			Button fc = (Button)sender;
			string id = (string)fc.Tag;

			string oldImage = MainForm.GetWorkFolder() + "/images/" + GetFileNodeById(schemaDocument, id).Attributes["name"].Value;

			OpenFileDialog fd = new OpenFileDialog();
			fd.Title = "Select image";
			fd.AddExtension = false;
			fd.DefaultExt = "jpg";
			fd.CheckFileExists = true;
			fd.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG";
			if (fd.ShowDialog() == DialogResult.OK)
			{
				// originalName is recorded only on the first swap, so the template's name is the
				// one ProcessImagesInFile searches for.
				if (!replaceImages.ContainsKey(id))
				{
					replaceImages[id] = new ImageReplacement();
					replaceImages[id].originalName = GetFileNodeById(schemaDocument, id).Attributes["name"].Value;
				}

				// File.Delete does not throw for a missing file, so choosing again after the first
				// swap still proceeds.
				File.Delete(oldImage);
				string newFileName = Path.GetFileName(fd.FileName);
				string imageDir = MainForm.GetWorkFolder() + "/images/";
				
				replaceImages[id].newName = newFileName;

				File.Copy(fd.FileName, imageDir + newFileName, true);

				string fileimageurl = new Uri(imageDir + newFileName).AbsoluteUri;
				// The preview document must contain an element with this id.
				previewBrowser.Document.GetElementById(id).SetAttribute("src", fileimageurl);

				TextBox txt = fileNameBoxes[id];
				txt.Text = newFileName;
			}
		}

		void b_Click(object sender, EventArgs e)
		{
			Button b = (Button)sender;
			
			string tag = (string)b.Tag;

			descriptionBox.Text = tag;
		}

		/// <summary>
		/// Combo, checkbox and text editors each store their value under the token held in their
		/// Tag.
		/// </summary>
		void cmb_TextChanged(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			CustomProperties[(string)cb.Tag] = cb.Text;
		}

		void chk_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox cb = (CheckBox)sender;
			CustomProperties[(string)cb.Tag] = cb.Checked.ToString();
		}

		void txt_TextChanged(object sender, EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			CustomProperties[(string)tb.Tag] = tb.Text;
		}

		/// <summary>
		/// Deletion failures, such as a missing folder, are ignored; the folder is always recreated
		/// empty.
		/// </summary>
		private void ClearWorkDirectory()
		{
			string workFolder = MainForm.GetWorkFolder();
			try
			{
				Directory.Delete(workFolder, true);
			}
			catch (Exception)
			{
			}
			Directory.CreateDirectory(workFolder);
		}

		/// <summary>
		/// Image sources not starting with "images/" are treated as local paths: e.g.
		/// "C:\pics\sun.png" is copied to work/images/sun.png and ImgSrc becomes "images/sun.png",
		/// so a second call skips it. The work images folder must exist.
		/// </summary>
		private void CopyAllPlaceholderImages()
		{
			foreach (Placeholder ph in allPlaceholders.Values)
			{
				if (ph.Type == Placeholder.PlaceholderType.PH_IMAGE)
				{
					string imgSrc = ph.ImgSrc;
					if (imgSrc.IndexOf("images/") != 0)
					{
						string fileName = Path.GetFileName(imgSrc);
						string destination = MainForm.GetWorkFolder() + "/images/" + fileName;
						try
						{
							File.Delete(destination);
						}
						catch (Exception)
						{
						}
						File.Copy(imgSrc, destination, true);
						ph.ImgSrc = "images/" + fileName;
					}
				}
			}
		}

		/// <summary>
		/// Each "&lt;!--id--&gt;" marker, with no spaces, is replaced by the placeholder's Html;
		/// PH_NONE erases the marker.
		/// </summary>
		private void ProcessPlaceholdersInFile(ref string contents)
		{
			foreach (Placeholder ph in allPlaceholders.Values)
			{
				contents = contents.Replace("<!--" + ph.Id + "-->", ph.Html);
			}
		}

		/// <summary>
		/// For each swapped image, finds the first id="key" and replaces the next occurrence of the
		/// original name after it, e.g. &lt;img id="bg" src="images/back.png"&gt; with back.png to
		/// sky.jpg becomes src="images/sky.jpg".
		/// </summary>
		private void ProcessImagesInFile(ref string contents)
		{
			foreach (KeyValuePair<string, ImageReplacement> kvp in replaceImages)
			{
				string idAttribute = "id=\"" + kvp.Key + "\"";
				int idIndex = contents.IndexOf(idAttribute);
				if (idIndex > 0)
				{
					int src = contents.IndexOf(kvp.Value.originalName, idIndex);
					contents = contents.Remove(src, kvp.Value.originalName.Length);
					contents = contents.Insert(src, kvp.Value.newName);
				}
			}
			return;
		}

		/// <summary>
		/// When enabled, removes the first preview block; 20 is the length of the end marker, so
		/// both markers are removed with the content between them.
		/// </summary>
		private void ProcessPreviewsInFile(ref string contents)
		{
			if (!removePreviews)
			{
				return;
			}

			int begin = contents.IndexOf("<!-- preview:begin -->");
			if (begin > 0)
			{
				int end = contents.IndexOf("<!-- preview:end -->", begin);
				if (begin > 0 && end > begin)
				{
					contents = contents.Remove(begin, (end + 20 - begin));
				}
			}
			return;
		}

		/// <summary>
		/// Binary files are copied as-is, overwriting; text files go through token, placeholder,
		/// image and preview substitution in that order.
		/// </summary>
		private void CopyFileWithProcessing(string source, string destination, bool binary)
		{
			if (binary)
			{
				File.Copy(source, destination, true);
				return;
			}

			string contents = File.ReadAllText(source);

			foreach (KeyValuePair<string, string> kvp in CustomProperties)
			{
				string replacement = kvp.Value;
				// Checkbox values "True"/"False" are lowercased, e.g. for script literals; other
				// values are inserted unchanged.
				if (replacement == "True" || replacement == "False")
					replacement = replacement.ToLower();
				contents = contents.Replace(kvp.Key, replacement);
			}

			ProcessPlaceholdersInFile(ref contents);
			ProcessImagesInFile(ref contents);
			ProcessPreviewsInFile(ref contents);

			File.WriteAllText(destination, contents);
		}

		/// <summary>
		/// Recursive copy; files ending in htm, html, js, css or xml are processed as text. The top
		/// destDir must already exist, while subfolders are created.
		/// </summary>
		private void CopyDirectory(string sourceDir, string destDir)
		{
			string[] directories = Directory.GetDirectories(sourceDir);
			string[] files = Directory.GetFiles(sourceDir, "*", SearchOption.TopDirectoryOnly);

			foreach (string file in files)
			{
				string fileName = Path.GetFileName(file);
				bool binary = !fileName.EndsWith("htm", StringComparison.CurrentCultureIgnoreCase) &&
                              !fileName.EndsWith("html", StringComparison.CurrentCultureIgnoreCase) &&
                              !fileName.EndsWith("js", StringComparison.CurrentCultureIgnoreCase) &&
                              !fileName.EndsWith("css", StringComparison.CurrentCultureIgnoreCase) &&
                              !fileName.EndsWith("xml", StringComparison.CurrentCultureIgnoreCase);

				CopyFileWithProcessing(sourceDir + "/" + fileName, destDir + "/" + fileName, binary);
			}

			foreach (string directory in directories)
			{
				string dirName = directory.Substring(directory.LastIndexOfAny(new char[]{'\\','/'})+1);
				Directory.CreateDirectory(destDir + "/" + dirName);
				CopyDirectory(sourceDir + "/" + dirName, destDir + "/" + dirName);
			}
		}

		/// <summary>
		/// Regenerates the work folder from the selected template; needs a template selected, or
		/// SelectedItems[0] throws.
		/// </summary>
		private void CopyWorkSet()
		{
			string dir = GetType().Assembly.CodeBase;
			dir = Path.GetDirectoryName(new Uri(dir).LocalPath);

			string workFolder = MainForm.GetWorkFolder();

			string source = dir + "/Templates/" + templateList.SelectedItems[0].Text;

			CopyDirectory(source, workFolder);
		}

		/// <summary>
		/// A missing token throws KeyNotFoundException and is ignored, leaving later Gadget fields
		/// unset, e.g. no %version% leaves Version, Website and Author blank.
		/// </summary>
		private void BuildWorkset()
		{
			try
			{
				result.Name = CustomProperties["%name%"];
				result.Version = CustomProperties["%version%"];
				result.Website = CustomProperties["%url%"];
				result.Author = CustomProperties["%author_name%"];
			}
			catch (Exception)
			{}

			ClearWorkDirectory();
			CopyWorkSet();
			CopyAllPlaceholderImages();
		}

		/// <summary>
		/// Rebuilds the work folder, loads gadget.html into the preview and centres it: panel
		/// 303x422 with gadget 130x200 gives Left 86 and Top 111.
		/// </summary>
		private void SelectImagesPage()
		{
			// Build the workset
			BuildWorkset();

            previewBox.Visible = true;

			// Load preview
            previewBrowser.Navigate(MainForm.GetWorkFolder() + "/gadget.html");
			previewBrowser.Width = result.Width["gadget"];
			previewBrowser.Height = result.Height["gadget"];

			// set new size
			previewBrowser.Left = (previewPanel.Width - previewBrowser.Width) / 2;
			previewBrowser.Top = (previewPanel.Height - previewBrowser.Height) / 2;

			page2.SendToBack();
			previewBox.BringToFront();
			previewBox.PerformLayout();
		}

		/// <summary>
		/// Sets the title; OK is enabled only on page 4. Returning to page 1 reloads the template
		/// and discards all edits.
		/// </summary>
		private void ChoosePage(int page)
		{
			switch (page)
			{
				case 1:
					Text = "GadgetBuilder – Choose template";
					OK.Enabled = false;
					OnSelectionChange(null, null);
					break;
				case 2:
					Text = "GadgetBuilder – Change images";
					OK.Enabled = false;
					break;
				case 3:
					Text = "GadgetBuilder – Place new images";
					OK.Enabled = false;
					break;
				case 4:
					Text = "GadgetBuilder – Build gadget";
					OK.Enabled = true;
					break;
			}
		}

		/// <summary>
		/// Page visibility decides the step; going from page 4 to 3 regenerates files with
		/// removePreviews false so preview blocks return.
		/// </summary>
		private void Back_Click(object sender, EventArgs e)
		{
			if (page3.Visible)
			{
				ChoosePage(2);
				removePreviews = false;
				page1.Visible = false;
				page2.Visible = true;
				page3.Visible = false;
				page4.Visible = false;
				Next.Enabled = true;
				ShowAreas(false);

				if (imagesTable.Controls.Count == 0)
					label1.Text = "There are no changeable images in this template.";
				else
					label1.Text = "Select gadget images";
			}
			else if (page4.Visible)
			{
				ChoosePage(3);
				removePreviews = false;
				page1.Visible = false;
				page2.Visible = false;
				page3.Visible = true;
				page4.Visible = false;
				previewBox.BringToFront();
				Next.Enabled = true;
				// Placeholder images are copied first so that CopyWorkSet writes their relative
				// "images/" paths into the HTML.
				CopyAllPlaceholderImages();
				CopyWorkSet();
				previewBrowser.Refresh();
			}
			else if (page2.Visible)
			{
				ChoosePage(1);
				removePreviews = false;
				page1.Visible = true;
				page2.Visible = false;
				page3.Visible = false;
				page4.Visible = true;
				previewBox.SendToBack();
				Next.Enabled = true;
				Back.Enabled = false;
				ShowAreas(false);
			}

			PerformLayout();
		}

		/// <summary>
		/// Advances one page; leaving page 1 needs a selection and builds the work folder.
		/// </summary>
		private void Next_Click(object sender, EventArgs e)
		{
			if (page1.Visible)
			{
				if (templateList.SelectedItems.Count == 0)
				{
					MessageBox.Show("Please select gadget template before proceeding to next step", "Gadget Builder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				ChoosePage(2);
				removePreviews = false;
				page1.Visible = false;
				page2.Visible = true;
				page3.Visible = false;
				page4.Visible = false;
				SelectImagesPage();
				Back.Enabled = true;

				if (imagesTable.Controls.Count == 0)
					label1.Text = "There are no changeable images in this template.";
				else
					label1.Text = "Select gadget images";
			}
			else if (page2.Visible)
			{
				ChoosePage(3);
				removePreviews = false;
				page1.Visible = false;
				page2.Visible = false;
				page3.Visible = true;
				page4.Visible = false;
				previewBox.BringToFront();
				Back.Enabled = true;
				ShowAreas(true);
			}
			else if (page3.Visible)
			{
				ChoosePage(4);
				// Set before CopyWorkSet so the files saved from page 4 lack preview blocks;
				// SaveGadget zips exactly these files.
				removePreviews = true;
				page1.Visible = false;
				page2.Visible = false;
				page3.Visible = false;
				page4.Visible = true;
				previewBox.BringToFront();
				CopyAllPlaceholderImages();
				CopyWorkSet();
				previewBrowser.Refresh();
				ShowAreas(false);
				Next.Enabled = false;
				Back.Enabled = true;
			}

			PerformLayout();
		}

		/// <summary>
		/// Each type radio's designer Tag, "empty", "image" or "text", picks the new type, and the
		/// preview element is re-rendered at once.
		/// </summary>
		private void OnPlaceholderTypeChange(object sender, EventArgs e)
		{
			RadioButton sourceControl = (RadioButton)sender;

			string tag = (string)sourceControl.Tag;
			phTextValue.Enabled = false;
			phImageValue.Enabled = false;
			phImageBrowse.Enabled = false;

			switch (tag)
			{
				case "empty":
					currentlySelectedPlaceholder.Type = Placeholder.PlaceholderType.PH_NONE;
					break;
				case "image":
					phImageValue.Enabled = true;
					phImageBrowse.Enabled = true;
					currentlySelectedPlaceholder.Type = Placeholder.PlaceholderType.PH_IMAGE;
					break;
				case "text":
					phTextValue.Enabled = true;
					currentlySelectedPlaceholder.Type = Placeholder.PlaceholderType.PH_TEXT;
					break;
			}

			HtmlElement phElem = previewBrowser.Document.GetElementById(currentlySelectedPlaceholder.Id);
			phElem.InnerHtml = currentlySelectedPlaceholder.Html;
		}

		private void OnPlaceholderTextChanged(object sender, EventArgs e)
		{
			if (currentlySelectedPlaceholder != null)
			{
				// Only text placeholders update live; the typed text is kept otherwise.
				if (currentlySelectedPlaceholder.Type == Placeholder.PlaceholderType.PH_TEXT)
				{
					currentlySelectedPlaceholder.Text = phTextValue.Text;

					HtmlElement phElem = previewBrowser.Document.GetElementById(currentlySelectedPlaceholder.Id);
					phElem.InnerHtml = currentlySelectedPlaceholder.Html;
				}
			}
		}

		/// <summary>
		/// phImageValue is read-only, so this fires only when code sets its text.
		/// </summary>
		private void OnImageSrcChanged(object sender, EventArgs e)
		{
			if (currentlySelectedPlaceholder != null)
			{
				currentlySelectedPlaceholder.ImgSrc = phImageValue.Text;
			}
		}

		private void OnHyperlinkChanged(object sender, EventArgs e)
		{
			if (currentlySelectedPlaceholder != null)
			{
				currentlySelectedPlaceholder.Link = phLink.Text;
			}
		}

		private void phImageBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Title = "Select image";
			fd.AddExtension = false;
			fd.DefaultExt = "jpg";
			fd.CheckFileExists = true;
			fd.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG";
			if (fd.ShowDialog() == DialogResult.OK)
			{
				// This raises OnImageSrcChanged, storing the relative name; the next line must
				// then store the full path so CopyAllPlaceholderImages copies the file.
				phImageValue.Text = "images/" + Path.GetFileName(fd.FileName);
				currentlySelectedPlaceholder.ImgSrc = fd.FileName;

				HtmlElement phElem = previewBrowser.Document.GetElementById(currentlySelectedPlaceholder.Id);
				phElem.InnerHtml = currentlySelectedPlaceholder.Html;
			}
		}

		/// <summary>
		/// Hides or shows the template element with id "preview" by editing its inline style; the
		/// template must contain that element.
		/// </summary>
		private void ShowAreas(bool bshow)
		{
			if (!bshow)
			{
				previewBrowser.Document.GetElementById("preview").Style = previewBrowser.Document.GetElementById("preview").Style + "; DISPLAY: none;";
			}
			else
			{
				previewBrowser.Document.GetElementById("preview").Style = previewBrowser.Document.GetElementById("preview").Style.Replace("DISPLAY: none", "");
			}
		}

		/// <summary>
		/// Placeholder Html is injected into the preview only on the first load; later loads show
		/// files already substituted by CopyWorkSet.
		/// </summary>
		bool bFirstDocumentCompleted = false;

		void OnPreviewCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			if (!bFirstDocumentCompleted)
			{
				foreach (Placeholder ph in allPlaceholders.Values)
				{
					HtmlElement phElem = previewBrowser.Document.GetElementById(ph.Id);
					phElem.InnerHtml = ph.Html;
				}

				bFirstDocumentCompleted = true;
			}

			ShowAreas(false);
		}

		private void OnRegisterClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.widgetforge.example/order/");
		}

		/// <summary>
		/// Only file URLs may load, so clicking a placeholder link in the preview does not navigate
		/// away.
		/// </summary>
		private void OnBeforeNavigate(object sender, WebBrowserNavigatingEventArgs e)
		{
			if (!e.Url.Scheme.Equals("file"))
				e.Cancel = true;
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.widgetforge.example/support/help/");
		}

		/// <summary>
		/// Disposes the designer container, which owns the tooltip component.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the four page panels share one location and only page1 starts visible;
		/// the event handlers above are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewGadget));
			this.page1 = new System.Windows.Forms.Panel();
			this.descriptionBox = new System.Windows.Forms.TextBox();
			this.trialLink = new System.Windows.Forms.LinkLabel();
			this.previewBox = new System.Windows.Forms.PictureBox();
			this.propertiesTable = new System.Windows.Forms.TableLayoutPanel();
			this.templateList = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.Cancel = new System.Windows.Forms.Button();
			this.OK = new System.Windows.Forms.Button();
			this.toolTips = new System.Windows.Forms.ToolTip(this.components);
			this.Next = new System.Windows.Forms.Button();
			this.page2 = new System.Windows.Forms.Panel();
			this.browseImage = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.imagesTable = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.previewBrowser = new System.Windows.Forms.WebBrowser();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.page3 = new System.Windows.Forms.Panel();
			this.placeholderContents = new System.Windows.Forms.GroupBox();
			this.phLink = new System.Windows.Forms.TextBox();
			this.phTypeEmpty = new System.Windows.Forms.RadioButton();
			this.label5 = new System.Windows.Forms.Label();
			this.phImageValue = new System.Windows.Forms.TextBox();
			this.phImageBrowse = new System.Windows.Forms.Button();
			this.phTextValue = new System.Windows.Forms.TextBox();
			this.phTypeImage = new System.Windows.Forms.RadioButton();
			this.phTypeText = new System.Windows.Forms.RadioButton();
			this.placeholdersPanel = new System.Windows.Forms.TableLayoutPanel();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.page4 = new System.Windows.Forms.Panel();
			this.optionSaveGadget = new System.Windows.Forms.RadioButton();
			this.optionInstallGadget = new System.Windows.Forms.RadioButton();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.Back = new System.Windows.Forms.Button();
			this.helpButton = new System.Windows.Forms.Button();
			this.page1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.previewBox)).BeginInit();
			this.page2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.browseImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.previewPanel.SuspendLayout();
			this.page3.SuspendLayout();
			this.placeholderContents.SuspendLayout();
			this.page4.SuspendLayout();
			this.SuspendLayout();
			// 
			// page1
			// 
			this.page1.Controls.Add(this.descriptionBox);
			this.page1.Controls.Add(this.trialLink);
			this.page1.Controls.Add(this.previewBox);
			this.page1.Controls.Add(this.propertiesTable);
			this.page1.Controls.Add(this.templateList);
			this.page1.Location = new System.Drawing.Point(1, -2);
			this.page1.Name = "page1";
			this.page1.Size = new System.Drawing.Size(785, 478);
			this.page1.TabIndex = 0;
			// 
			// descriptionBox
			// 
			this.descriptionBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.descriptionBox.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.descriptionBox.Location = new System.Drawing.Point(253, 439);
			this.descriptionBox.Multiline = true;
			this.descriptionBox.Name = "descriptionBox";
			this.descriptionBox.ReadOnly = true;
			this.descriptionBox.Size = new System.Drawing.Size(524, 33);
			this.descriptionBox.TabIndex = 21;
			this.descriptionBox.Text = "\r\nPlease select gadget template to see the description";
			// 
			// trialLink
			// 
			this.trialLink.AutoSize = true;
			this.trialLink.Location = new System.Drawing.Point(5, 453);
			this.trialLink.Name = "trialLink";
			this.trialLink.Size = new System.Drawing.Size(244, 17);
			this.trialLink.TabIndex = 20;
			this.trialLink.TabStop = true;
			this.trialLink.Text = "Please register to get more templates";
			this.trialLink.Visible = false;
			this.trialLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnRegisterClicked);
			// 
			// previewBox
			// 
			this.previewBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.previewBox.BackColor = System.Drawing.Color.Black;
			this.previewBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.previewBox.Location = new System.Drawing.Point(686, 12);
			this.previewBox.Name = "previewBox";
			this.previewBox.Size = new System.Drawing.Size(92, 106);
			this.previewBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.previewBox.TabIndex = 18;
			this.previewBox.TabStop = false;
			// 
			// propertiesTable
			// 
			this.propertiesTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.propertiesTable.ColumnCount = 3;
			this.propertiesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.30526F));
			this.propertiesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65.69474F));
			this.propertiesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 39F));
			this.propertiesTable.Location = new System.Drawing.Point(253, 12);
			this.propertiesTable.Margin = new System.Windows.Forms.Padding(0);
			this.propertiesTable.Name = "propertiesTable";
			this.propertiesTable.RowCount = 15;
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.propertiesTable.Size = new System.Drawing.Size(427, 422);
			this.propertiesTable.TabIndex = 19;
			// 
			// templateList
			// 
			this.templateList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
			this.templateList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1});
			this.templateList.FullRowSelect = true;
			this.templateList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.templateList.HideSelection = false;
			this.templateList.Location = new System.Drawing.Point(7, 12);
			this.templateList.MultiSelect = false;
			this.templateList.Name = "templateList";
			this.templateList.Size = new System.Drawing.Size(240, 438);
			this.templateList.TabIndex = 17;
			this.templateList.UseCompatibleStateImageBehavior = false;
			this.templateList.View = System.Windows.Forms.View.Details;
			this.templateList.SelectedIndexChanged += new System.EventHandler(this.OnSelectionChange);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 190;
			// 
			// Cancel
			// 
			this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Cancel.Location = new System.Drawing.Point(698, 490);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(83, 27);
			this.Cancel.TabIndex = 16;
			this.Cancel.Text = "Cancel";
			this.Cancel.UseVisualStyleBackColor = true;
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// OK
			// 
			this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.OK.Enabled = false;
			this.OK.Location = new System.Drawing.Point(609, 490);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(83, 27);
			this.OK.TabIndex = 15;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = true;
			this.OK.Click += new System.EventHandler(this.OK_Click);
			// 
			// Next
			// 
			this.Next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.Next.Location = new System.Drawing.Point(519, 491);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(84, 26);
			this.Next.TabIndex = 17;
			this.Next.Text = "Next >";
			this.Next.UseVisualStyleBackColor = true;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// page2
			// 
			this.page2.Controls.Add(this.browseImage);
			this.page2.Controls.Add(this.label2);
			this.page2.Controls.Add(this.label1);
			this.page2.Controls.Add(this.imagesTable);
			this.page2.Controls.Add(this.pictureBox1);
			this.page2.Location = new System.Drawing.Point(1, -2);
			this.page2.Name = "page2";
			this.page2.Size = new System.Drawing.Size(785, 478);
			this.page2.TabIndex = 22;
			this.page2.Visible = false;
			// 
			// browseImage
			// 
			this.browseImage.Image = global::GadgetBuilder.Properties.Resources.openHS;
			this.browseImage.Location = new System.Drawing.Point(747, 462);
			this.browseImage.Name = "browseImage";
			this.browseImage.Size = new System.Drawing.Size(16, 16);
			this.browseImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.browseImage.TabIndex = 26;
			this.browseImage.TabStop = false;
			this.browseImage.Visible = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(474, 11);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 17);
			this.label2.TabIndex = 25;
			this.label2.Text = "Preview";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 17);
			this.label1.TabIndex = 23;
			this.label1.Text = "Select gadget images";
			// 
			// imagesTable
			// 
			this.imagesTable.ColumnCount = 3;
			this.imagesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45.16129F));
			this.imagesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 54.83871F));
			this.imagesTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 39F));
			this.imagesTable.Location = new System.Drawing.Point(9, 41);
			this.imagesTable.Name = "imagesTable";
			this.imagesTable.RowCount = 18;
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.imagesTable.Size = new System.Drawing.Size(455, 422);
			this.imagesTable.TabIndex = 22;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::GadgetBuilder.Properties.Resources.Help1;
			this.pictureBox1.Location = new System.Drawing.Point(762, 462);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 20;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Visible = false;
			// 
			// previewBrowser
			// 
			this.previewBrowser.AllowWebBrowserDrop = false;
			this.previewBrowser.IsWebBrowserContextMenuEnabled = false;
			this.previewBrowser.Location = new System.Drawing.Point(37, 96);
			this.previewBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.previewBrowser.Name = "previewBrowser";
			this.previewBrowser.ScriptErrorsSuppressed = true;
			this.previewBrowser.ScrollBarsEnabled = false;
			this.previewBrowser.Size = new System.Drawing.Size(232, 214);
			this.previewBrowser.TabIndex = 24;
			this.previewBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.OnBeforeNavigate);
			this.previewBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.OnPreviewCompleted);
			// 
			// previewPanel
			// 
			this.previewPanel.BackColor = System.Drawing.Color.Black;
			this.previewPanel.Controls.Add(this.previewBrowser);
			this.previewPanel.Location = new System.Drawing.Point(478, 40);
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.Size = new System.Drawing.Size(303, 422);
			this.previewPanel.TabIndex = 27;
			// 
			// page3
			// 
			this.page3.Controls.Add(this.placeholderContents);
			this.page3.Controls.Add(this.placeholdersPanel);
			this.page3.Controls.Add(this.label4);
			this.page3.Controls.Add(this.label3);
			this.page3.Location = new System.Drawing.Point(1, -2);
			this.page3.Name = "page3";
			this.page3.Size = new System.Drawing.Size(785, 478);
			this.page3.TabIndex = 23;
			this.page3.Visible = false;
			// 
			// placeholderContents
			// 
			this.placeholderContents.Controls.Add(this.phLink);
			this.placeholderContents.Controls.Add(this.phTypeEmpty);
			this.placeholderContents.Controls.Add(this.label5);
			this.placeholderContents.Controls.Add(this.phImageValue);
			this.placeholderContents.Controls.Add(this.phImageBrowse);
			this.placeholderContents.Controls.Add(this.phTextValue);
			this.placeholderContents.Controls.Add(this.phTypeImage);
			this.placeholderContents.Controls.Add(this.phTypeText);
			this.placeholderContents.Enabled = false;
			this.placeholderContents.Location = new System.Drawing.Point(8, 300);
			this.placeholderContents.Name = "placeholderContents";
			this.placeholderContents.Size = new System.Drawing.Size(456, 163);
			this.placeholderContents.TabIndex = 29;
			this.placeholderContents.TabStop = false;
			this.placeholderContents.Text = "Selected placeholder contents";
			// 
			// phLink
			// 
			this.phLink.Location = new System.Drawing.Point(145, 114);
			this.phLink.Name = "phLink";
			this.phLink.Size = new System.Drawing.Size(255, 22);
			this.phLink.TabIndex = 7;
			this.phLink.TextChanged += new System.EventHandler(this.OnHyperlinkChanged);
			// 
			// phTypeEmpty
			// 
			this.phTypeEmpty.AutoSize = true;
			this.phTypeEmpty.Location = new System.Drawing.Point(17, 31);
			this.phTypeEmpty.Name = "phTypeEmpty";
			this.phTypeEmpty.Size = new System.Drawing.Size(65, 21);
			this.phTypeEmpty.TabIndex = 6;
			this.phTypeEmpty.TabStop = true;
			this.phTypeEmpty.Tag = "empty";
			this.phTypeEmpty.Text = "Empty";
			this.phTypeEmpty.UseVisualStyleBackColor = true;
			this.phTypeEmpty.CheckedChanged += new System.EventHandler(this.OnPlaceholderTypeChange);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(14, 117);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(67, 17);
			this.label5.TabIndex = 5;
			this.label5.Text = "Hyperlink";
			// 
			// phImageValue
			// 
			this.phImageValue.Location = new System.Drawing.Point(145, 86);
			this.phImageValue.Name = "phImageValue";
			this.phImageValue.ReadOnly = true;
			this.phImageValue.Size = new System.Drawing.Size(255, 22);
			this.phImageValue.TabIndex = 4;
			this.phImageValue.TextChanged += new System.EventHandler(this.OnImageSrcChanged);
			// 
			// phImageBrowse
			// 
			this.phImageBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.phImageBrowse.Image = global::GadgetBuilder.Properties.Resources.openHS;
			this.phImageBrowse.Location = new System.Drawing.Point(409, 86);
			this.phImageBrowse.Name = "phImageBrowse";
			this.phImageBrowse.Size = new System.Drawing.Size(25, 22);
			this.phImageBrowse.TabIndex = 3;
			this.phImageBrowse.UseVisualStyleBackColor = true;
			this.phImageBrowse.Click += new System.EventHandler(this.phImageBrowse_Click);
			// 
			// phTextValue
			// 
			this.phTextValue.Location = new System.Drawing.Point(145, 58);
			this.phTextValue.Name = "phTextValue";
			this.phTextValue.Size = new System.Drawing.Size(255, 22);
			this.phTextValue.TabIndex = 2;
			this.phTextValue.TextChanged += new System.EventHandler(this.OnPlaceholderTextChanged);
			// 
			// phTypeImage
			// 
			this.phTypeImage.AutoSize = true;
			this.phTypeImage.Location = new System.Drawing.Point(17, 86);
			this.phTypeImage.Name = "phTypeImage";
			this.phTypeImage.Size = new System.Drawing.Size(64, 21);
			this.phTypeImage.TabIndex = 1;
			this.phTypeImage.TabStop = true;
			this.phTypeImage.Tag = "image";
			this.phTypeImage.Text = "Image";
			this.phTypeImage.UseVisualStyleBackColor = true;
			this.phTypeImage.CheckedChanged += new System.EventHandler(this.OnPlaceholderTypeChange);
			// 
			// phTypeText
			// 
			this.phTypeText.AutoSize = true;
			this.phTypeText.Location = new System.Drawing.Point(17, 58);
			this.phTypeText.Name = "phTypeText";
			this.phTypeText.Size = new System.Drawing.Size(53, 21);
			this.phTypeText.TabIndex = 0;
			this.phTypeText.TabStop = true;
			this.phTypeText.Tag = "text";
			this.phTypeText.Text = "Text";
			this.phTypeText.UseVisualStyleBackColor = true;
			this.phTypeText.CheckedChanged += new System.EventHandler(this.OnPlaceholderTypeChange);
			// 
			// placeholdersPanel
			// 
			this.placeholdersPanel.ColumnCount = 1;
			this.placeholdersPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.placeholdersPanel.Location = new System.Drawing.Point(8, 41);
			this.placeholdersPanel.Name = "placeholdersPanel";
			this.placeholdersPanel.RowCount = 9;
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.placeholdersPanel.Size = new System.Drawing.Size(455, 253);
			this.placeholdersPanel.TabIndex = 28;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 11);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(174, 17);
			this.label4.TabIndex = 27;
			this.label4.Text = "Fill standard placeholders:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(474, 11);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 17);
			this.label3.TabIndex = 26;
			this.label3.Text = "Preview";
			// 
			// page4
			// 
			this.page4.Controls.Add(this.optionSaveGadget);
			this.page4.Controls.Add(this.optionInstallGadget);
			this.page4.Controls.Add(this.label7);
			this.page4.Controls.Add(this.label6);
			this.page4.Location = new System.Drawing.Point(1, -2);
			this.page4.Name = "page4";
			this.page4.Size = new System.Drawing.Size(785, 478);
			this.page4.TabIndex = 28;
			this.page4.Visible = false;
			// 
			// optionSaveGadget
			// 
			this.optionSaveGadget.AutoSize = true;
			this.optionSaveGadget.Checked = true;
			this.optionSaveGadget.Location = new System.Drawing.Point(14, 138);
			this.optionSaveGadget.Name = "optionSaveGadget";
			this.optionSaveGadget.Size = new System.Drawing.Size(203, 21);
			this.optionSaveGadget.TabIndex = 3;
			this.optionSaveGadget.TabStop = true;
			this.optionSaveGadget.Text = "Save created gadget to disk";
			this.optionSaveGadget.UseVisualStyleBackColor = true;
			// 
			// optionInstallGadget
			// 
			this.optionInstallGadget.AutoSize = true;
			this.optionInstallGadget.Location = new System.Drawing.Point(14, 97);
			this.optionInstallGadget.Name = "optionInstallGadget";
			this.optionInstallGadget.Size = new System.Drawing.Size(298, 21);
			this.optionInstallGadget.TabIndex = 2;
			this.optionInstallGadget.Text = "Save gadget and install it into Vista sidebar";
			this.optionInstallGadget.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(11, 12);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(312, 17);
			this.label7.TabIndex = 1;
			this.label7.Text = "Gadget creation is completed! Would you like to:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(474, 11);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(57, 17);
			this.label6.TabIndex = 0;
			this.label6.Text = "Preview";
			// 
			// Back
			// 
			this.Back.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.Back.Enabled = false;
			this.Back.Location = new System.Drawing.Point(429, 491);
			this.Back.Name = "Back";
			this.Back.Size = new System.Drawing.Size(84, 26);
			this.Back.TabIndex = 29;
			this.Back.Text = "< Back";
			this.Back.UseVisualStyleBackColor = true;
			this.Back.Click += new System.EventHandler(this.Back_Click);
			// 
			// helpButton
			// 
			this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.helpButton.Location = new System.Drawing.Point(16, 490);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(84, 26);
			this.helpButton.TabIndex = 30;
			this.helpButton.Text = "Help";
			this.helpButton.UseVisualStyleBackColor = true;
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// NewGadget
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(791, 540);
			this.ControlBox = false;
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.Back);
			this.Controls.Add(this.previewPanel);
			this.Controls.Add(this.Next);
			this.Controls.Add(this.OK);
			this.Controls.Add(this.page1);
			this.Controls.Add(this.page4);
			this.Controls.Add(this.page3);
			this.Controls.Add(this.page2);
			this.Controls.Add(this.Cancel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(799, 548);
			this.Name = "NewGadget";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Create new gadget...";
			this.Load += new System.EventHandler(this.OnLoad);
			this.page1.ResumeLayout(false);
			this.page1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.previewBox)).EndInit();
			this.page2.ResumeLayout(false);
			this.page2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.browseImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.previewPanel.ResumeLayout(false);
			this.page3.ResumeLayout(false);
			this.page3.PerformLayout();
			this.placeholderContents.ResumeLayout(false);
			this.placeholderContents.PerformLayout();
			this.page4.ResumeLayout(false);
			this.page4.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
