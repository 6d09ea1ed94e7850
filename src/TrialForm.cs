/*
 * A fixed-size notice dialog whose OK button, also its accept button, closes it with
 * DialogResult.OK.
 */
using System.Windows.Forms;

namespace GadgetBuilder
{
	public class TrialForm : Form
	{
		private System.Windows.Forms.Label trialLabel;
		private System.Windows.Forms.Button OK;

		public TrialForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.trialLabel = new System.Windows.Forms.Label();
			this.OK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// trialLabel
			// 
			this.trialLabel.Location = new System.Drawing.Point(12, 12);
			this.trialLabel.Name = "trialLabel";
			this.trialLabel.Size = new System.Drawing.Size(360, 30);
			this.trialLabel.TabIndex = 0;
			this.trialLabel.Text = "This is an unregistered trial copy of GadgetBuilder.";
			// 
			// OK
			// 
			this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK.Location = new System.Drawing.Point(289, 45);
			this.OK.Name = "OK";
			this.OK.Size = new System.Drawing.Size(83, 27);
			this.OK.TabIndex = 1;
			this.OK.Text = "OK";
			this.OK.UseVisualStyleBackColor = true;
			// 
			// TrialForm
			// 
			this.AcceptButton = this.OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(384, 99);
			this.ControlBox = false;
			this.Controls.Add(this.OK);
			this.Controls.Add(this.trialLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TrialForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GadgetBuilder trial";
			this.ResumeLayout(false);
		}
	}
}
