/*
 * Shows a message in a borderless 600 by 400 window with a background image, a close button and a
 * clickable link label. ShowMessage builds the form, puts the message into the label, and blocks
 * the caller until the button closes the form.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System;
using System.ComponentModel;
using ProcessMemoryTools;

namespace MusicManager
{
	public class ZenDialog : Form
	{
		private IContainer components;

		private Label label1;

		private Button button1;

		private LinkLabel linkLabel1;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ZenDialog(string message)
		{
			InitializeComponent();
			// Runs after InitializeComponent, so it replaces the label's design-time text.
			label1.Text = message;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ShowMessage(string message)
		{
			// ShowDialog blocks the caller until the dialog closes; the form is then disposed.
			using (ZenDialog dialog = new ZenDialog(message))
			{
				dialog.ShowDialog();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void button1_Click(object sender, EventArgs e)
		{
			Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link label's own display text is handed to Process.Start as the target to open.
			Process.Start(linkLabel1.Text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ZenDialog));
			label1 = new Label();
			button1 = new Button();
			linkLabel1 = new LinkLabel();
			SuspendLayout();
			label1.BackColor = Color.Transparent;
			label1.Font = new System.Drawing.Font(ProcessMemoryHelper.DecryptString(530), 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label1.ForeColor = Color.White;
			label1.Location = new Point(12, 79);
			label1.Name = ProcessMemoryHelper.DecryptString(574);
			label1.Size = new Size(576, 144);
			label1.TabIndex = 0;
			label1.Text = ProcessMemoryHelper.DecryptString(604);
			button1.Location = new Point(480, 353);
			button1.Name = ProcessMemoryHelper.DecryptString(620);
			button1.Size = new Size(114, 42);
			button1.TabIndex = 1;
			button1.Text = ProcessMemoryHelper.DecryptString(638);
			button1.UseVisualStyleBackColor = true;
			button1.Click += button1_Click;
			linkLabel1.ActiveLinkColor = Color.Gainsboro;
			linkLabel1.AutoSize = true;
			linkLabel1.BackColor = Color.Transparent;
			linkLabel1.DisabledLinkColor = Color.FromArgb(224, 224, 224);
			linkLabel1.Font = new System.Drawing.Font(ProcessMemoryHelper.DecryptString(646), 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			linkLabel1.ForeColor = Color.White;
			linkLabel1.LinkColor = Color.White;
			linkLabel1.Location = new Point(12, 360);
			linkLabel1.Name = ProcessMemoryHelper.DecryptString(690);
			linkLabel1.Size = new Size(207, 24);
			linkLabel1.TabIndex = 2;
			linkLabel1.TabStop = true;
			linkLabel1.Text = ProcessMemoryHelper.DecryptString(714);
			linkLabel1.VisitedLinkColor = Color.White;
			linkLabel1.LinkClicked += linkLabel1_LinkClicked;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			base.BackgroundImage = (Image)componentResourceManager.GetObject(ProcessMemoryHelper.DecryptString(764));
			ClientSize = new Size(600, 400);
			base.Controls.Add(linkLabel1);
			base.Controls.Add(button1);
			base.Controls.Add(label1);
			FormBorderStyle = FormBorderStyle.None;
			base.Name = ProcessMemoryHelper.DecryptString(810);
			StartPosition = FormStartPosition.CenterScreen;
			Text = ProcessMemoryHelper.DecryptString(832);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
