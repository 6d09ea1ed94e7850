using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GadgetBuilder.Tests
{
	public class WizardTests : IDisposable
	{
		private NewGadget wizard;
		private List<Form> dialogs = new List<Form>();
		private Timer answering = new Timer();

		// Starts the wizard as Program does, answering the trial reminder with its OK button.
		private void Start()
		{
			Answer("OK");
			wizard = new NewGadget();
			wizard.Show();
		}

		// Clicks the named button of the next modal dialog, from inside its modal loop.
		private void Answer(string buttonText)
		{
			Timer timer = new Timer();
			answering = timer;
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (!form.Modal)
						continue;
					foreach (Control control in form.Controls)
					{
						if (control is Button && control.Text == buttonText)
						{
							timer.Stop();
							dialogs.Add(form);
							((Button)control).PerformClick();
							return;
						}
					}
				}
			};
			timer.Start();
		}

		private T Find<T>(string name) where T : Control
		{
			return (T)wizard.Controls.Find(name, true)[0];
		}

		private void ChooseTemplate()
		{
			Find<ListView>("templateList").Items[0].Selected = true;
		}

		public void Dispose()
		{
			answering.Stop();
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
			Assert.Equal(6 * 3, table.Controls.Count);
			Assert.IsType<TextBox>(table.GetControlFromPosition(1, 0));
			Assert.IsType<CheckBox>(table.GetControlFromPosition(1, 4));
			Assert.Equal(3, ((ComboBox)table.GetControlFromPosition(1, 5)).Items.Count);

			((Button)table.GetControlFromPosition(2, 1)).PerformClick();
			Assert.Equal("The gadget's version.", description.Text);
			Assert.Equal(130, wizard.Result.Width["gadget"]);
			Assert.Equal("Gadget", wizard.Result.RootDirectory.FileName);
		}

		[Fact]
		public void NextWithoutTemplateWarnsAndStays()
		{
			Start();
			Answer("OK");
			Find<Button>("Next").PerformClick();

			Assert.Equal("Gadget Builder", dialogs[1].Text);
			Assert.True(Find<Panel>("page1").Visible);
		}
	}
}
