/*
 * Tests drive the NewGadget wizard under xUnit by clicking its buttons directly and answering its
 * modal dialogs from timers. Answer must be called before the click that opens a dialog, because
 * PerformClick does not return until that dialog's modal loop ends. Each answered dialog is
 * appended to dialogs, so tests index it by the order in which dialogs appeared. Start, GoToPage
 * and GoOn set up the wizard and step through its pages, and Preview pumps messages until the
 * preview browser has a document. Parallel runs are turned off because every test shares
 * Application.OpenForms and the work folder that Built reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GadgetBuilder.Tests
{
	public class WizardTests : IDisposable
	{
		private NewGadget wizard;
		/// <summary>
		/// Every answered dialog, in the order it was clicked; dialogs[0] is always the trial
		/// reminder that Start answers.
		/// </summary>
		private List<Form> dialogs = new List<Form>();
		/// <summary>
		/// Every timer Answer creates, kept so Dispose can stop any whose dialog never appeared.
		/// </summary>
		private List<Timer> answering = new List<Timer>();

		// Starts the wizard as Program does, answering the trial reminder with its OK button.
		private void Start()
		{
			Answer("OK");
			wizard = new NewGadget();
			wizard.Show();
		}

		// Clicks the named button of the next modal dialog, from inside its modal loop, after typing the file name into a file dialog.
		private void Answer(string buttonText, string fileName = null)
		{
			// A Windows Forms timer ticks on the UI thread, and those ticks keep firing while a
			// modal dialog runs its own message loop.
			Timer timer = new Timer();
			answering.Add(timer);
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					// The wizard is shown with Show rather than ShowDialog, so skipping non-modal
					// forms keeps it from being clicked.
					if (!form.Modal)
						continue;
					foreach (Control control in form.Controls)
					{
						// The name goes only into an editable combo box, the file name box of a
						// file dialog, before any button is pressed.
						if (fileName != null && control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
							control.Text = fileName;
					}
					foreach (Control control in form.Controls)
					{
						if (control is Button && control.Text == buttonText)
						{
							// Stopping first means each timer answers exactly one dialog.
							timer.Stop();
							dialogs.Add(form);
							((Button)control).PerformClick();
							return;
						}
					}
				}
			};
			// If no modal form has a matching button, the timer keeps ticking every 50 ms until
			// Dispose stops it.
			timer.Start();
		}

		private T Find<T>(string name) where T : Control
		{
			// The search is recursive, and indexing [0] throws when no control matches, which
			// fails the test.
			return (T)wizard.Controls.Find(name, true)[0];
		}

		private void ChooseTemplate()
		{
			Find<ListView>("templateList").Items[0].Selected = true;
		}

		// Chooses the template and goes on to the given page.
		private void GoToPage(int page)
		{
			Start();
			ChooseTemplate();
			// Page 1 is the template page, so GoToPage(2) clicks Next once.
			GoOn(page - 1);
		}

		private void GoOn(int pages)
		{
			for (int i = 0; i < pages; i++)
			{
				Find<Button>("Next").PerformClick();
				Preview();
			}
		}

		// Lets the preview load its page.
		private HtmlDocument Preview()
		{
			WebBrowser browser = Find<WebBrowser>("previewBrowser");
			// At most 200 rounds of a 10 ms sleep, about two seconds, before Document is returned
			// even if it is still null.
			for (int i = 0; i < 200 && browser.Document == null; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			return browser.Document;
		}

		private string Built(string fileName)
		{
			return File.ReadAllText(MainForm.GetWorkFolder() + "/" + fileName);
		}

		public void Dispose()
		{
			foreach (Timer timer in answering)
				timer.Stop();
			if (wizard != null)
				wizard.Dispose();
		}

		[Fact]
		public void StartShowsTrialThenListsTemplates()
		{
			Start();

			Assert.IsType<TrialForm>(Assert.Single(dialogs));
			Assert.True(Find<LinkLabel>("trialLink").Visible);
			Assert.Equal("Simple", Find<ListView>("templateList").Items[0].Text);
		}

		[Fact]
		public void ChoosingTemplateShowsItsDescriptionPictureAndProperties()
		{
			Start();
			ChooseTemplate();

			TextBox description = Find<TextBox>("descriptionBox");
			Assert.StartsWith("A simple gadget", description.Text);
			Assert.NotNull(Find<PictureBox>("previewBox").Image);
			TableLayoutPanel table = Find<TableLayoutPanel>("propertiesTable");
			// Six properties, each filling three columns, give 18 controls.
			Assert.Equal(6 * 3, table.Controls.Count);
			Assert.IsType<TextBox>(table.GetControlFromPosition(1, 0));
			Assert.IsType<CheckBox>(table.GetControlFromPosition(1, 4));
			Assert.Equal(3, ((ComboBox)table.GetControlFromPosition(1, 5)).Items.Count);

			((Button)table.GetControlFromPosition(2, 1)).PerformClick();
			Assert.Equal("The gadget's version.", description.Text);
		}

		[Fact]
		public void NextWithoutTemplateWarnsAndStays()
		{
			Start();
			// Answers the warning shown when Next is clicked with no template, making it
			// dialogs[1].
			Answer("OK");
			Find<Button>("Next").PerformClick();

			Assert.Equal("Gadget Builder", dialogs[1].Text);
			Assert.True(Find<Panel>("page1").Visible);
		}

		[Fact]
		public void NewPictureReplacesTemplateImage()
		{
			string picture = Path.GetTempPath() + "newback.gif";
			// Copies trial_logo.gif from beside the NewGadget assembly to a temporary file used as
			// the new picture.
			File.Copy(Path.GetDirectoryName(new Uri(typeof(NewGadget).Assembly.CodeBase).LocalPath) + "/trial_logo.gif", picture, true);
			GoToPage(2);
			TableLayoutPanel images = Find<TableLayoutPanel>("imagesTable");
			// The file dialog is cancelled first, so the build still uses background.png.
			Answer("Cancel");
			((Button)images.GetControlFromPosition(2, 0)).PerformClick();
			GoOn(2);
			Assert.Contains("<img id=\"background\" src=\"images/background.png\">", Built("gadget.html"));
			Find<Button>("Back").PerformClick();
			Find<Button>("Back").PerformClick();
			// The second time, the temporary picture's name is typed in and opened.
			Answer("Open", picture);
			((Button)images.GetControlFromPosition(2, 0)).PerformClick();

			string imageDir = MainForm.GetWorkFolder() + "/images/";
			Assert.True(File.Exists(imageDir + "newback.gif"));
			// The replaced template image is removed from the work folder.
			Assert.False(File.Exists(imageDir + "background.png"));
			Assert.Equal("newback.gif", images.GetControlFromPosition(1, 0).Text);
			Assert.Equal(new Uri(imageDir + "newback.gif").AbsoluteUri, Preview().GetElementById("background").GetAttribute("src"));
			Find<Button>("Next").PerformClick();
			Find<Button>("Next").PerformClick();
			Assert.Contains("<img id=\"background\" src=\"images/newback.gif\">", Built("gadget.html"));
		}

		[Fact]
		public void PlaceholderChangedToTextWithLinkGoesIntoBuiltPage()
		{
			GoToPage(3);
			TableLayoutPanel placeholders = Find<TableLayoutPanel>("placeholdersPanel");
			// The first placeholder row is disabled.
			Assert.False(placeholders.GetControlFromPosition(0, 0).Enabled);
			((RadioButton)placeholders.GetControlFromPosition(0, 2)).PerformClick();
			Find<RadioButton>("phTypeText").PerformClick();
			Find<TextBox>("phLink").Text = "http://example.org/";
			Find<TextBox>("phTextValue").Text = "Hello";

			// The preview's DOM reports tags in upper case, while the built file is expected to
			// hold the same markup.
			string html = "<A href='http://example.org/'><FONT class='placeholdertext'>Hello</FONT></A>";
			Assert.Equal(html, Preview().GetElementById("photo").InnerHtml);
			Find<Button>("Next").PerformClick();
			Assert.Contains("<div id=\"photo\">" + html + "</div>", Built("gadget.html"));
		}

		[Fact]
		public void BuildTakesOutPreviewBlocksAndEnablesOK()
		{
			GoToPage(3);
			// Before the build step the page still holds the preview markers.
			Assert.Contains("<!-- preview:begin -->", Built("gadget.html"));
			Find<Button>("Next").PerformClick();

			Assert.DoesNotContain("<!-- preview:begin -->", Built("gadget.html"));
			// The preview element stays in the shown page but is hidden.
			Assert.Contains("DISPLAY: none", Preview().GetElementById("preview").Style);
			Assert.True(Find<Button>("OK").Enabled);
		}

		[Fact]
		public void BackLeadsFromBuildToTemplatePage()
		{
			GoToPage(4);
			Button back = Find<Button>("Back");
			back.PerformClick();
			Assert.True(Find<Panel>("page3").Visible);
			back.PerformClick();
			Assert.True(Find<Panel>("page2").Visible);
			back.PerformClick();
			Assert.True(Find<Panel>("page1").Visible);
			Assert.False(back.Enabled);
		}

		[Fact]
		public void OkSavesGadgetToDisk()
		{
			string gadget = Path.GetTempPath() + "Saved.gadget";
			File.Delete(gadget);
			GoToPage(4);
			// Two answers are queued for the first OK click, and the wizard must still be open
			// afterwards.
			Answer("Cancel");
			Answer("OK");
			Find<Button>("OK").PerformClick();
			Assert.False(wizard.IsDisposed);
			// The second OK click has the save dialog write the gadget to the temporary path.
			Answer("Save", gadget);
			Find<Button>("OK").PerformClick();

			using (ZipFile zip = new ZipFile(gadget))
			{
				Assert.NotNull(zip.GetEntry("gadget.html"));
				Assert.NotNull(zip.GetEntry("images/trial_logo.gif"));
				using (StreamReader manifest = new StreamReader(zip.GetInputStream(zip.GetEntry("gadget.xml"))))
					Assert.Contains("<name>My Gadget</name>", manifest.ReadToEnd());
			}
			// Mono's message box keeps its text in this field.
			Assert.Equal("Gadget has been created and saved", dialogs[3].GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialogs[3]));
		}

		[Fact]
		public void CancelClosesWizard()
		{
			Start();
			Find<Button>("Cancel").PerformClick();

			// Cancel both sets the result and disposes the wizard.
			Assert.Equal(DialogResult.Cancel, wizard.DialogResult);
			Assert.True(wizard.IsDisposed);
		}

		[Fact]
		public void ResultDescribesGadget()
		{
			Start();
			ChooseTemplate();
			Find<TableLayoutPanel>("propertiesTable").GetControlFromPosition(1, 0).Text = "Clock";
			// Three clicks from page 1 reach page 4, where the build runs.
			GoOn(3);

			Gadget result = wizard.Result;
			// All values except the name are the template's defaults.
			Assert.Equal(new[] { "Clock", "1.0.0.0", "http://www.example.com/", "Your name" }, new[] { result.Name, result.Version, result.Website, result.Author });
			Assert.Equal(130, result.Width["gadget"]);
			Assert.Equal(150, result.Height["gadget"]);
			IncludeFile root = result.RootDirectory;
			Assert.Equal(IncludeFile.TypeOfFile.FOLDER, root.FileType);
			// Root contents are the manifest, the HTML page and then a folder holding the
			// background image.
			IncludeFile manifest = root.Contents[0];
			// FilePath is a file URI inside the work folder.
			Assert.Equal(new Uri(MainForm.GetWorkFolder()).AbsoluteUri + "/gadget.xml", manifest.FilePath);
			Assert.Equal("gadget", manifest.realtype);
			Assert.True(manifest.ReadOnly);
			Assert.Equal(IncludeFile.TypeOfFile.HTML, root.Contents[1].FileType);
			Assert.False(root.Contents[1].ReadOnly);
			IncludeFile background = root.Contents[2].Contents[0];
			Assert.Equal(new Uri(MainForm.GetWorkFolder()).AbsoluteUri + "/images/background.png", background.FilePath);
			Assert.Equal(IncludeFile.TypeOfFile.BINARY, background.FileType);
		}
	}
}
