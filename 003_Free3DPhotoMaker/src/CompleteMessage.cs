/*
 * Shows a small fixed-size dialog saying a process finished successfully, with the system
 * information icon beside the message. The constructor builds the controls, then takes the window
 * title from the provider. An optional button opens the folder of the provider's output file. OK
 * closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.IO;

using AlnoZa.Resources;
using AlnoZa.Utils;

namespace Free3DPhotoMaker
{
	public class CompleteMessage : Form
	{
		private IContainer components;
		private Label lblMessage;
		private Button btnOK;
		private Button btnOpen;
		private PictureBox m_pic;
		private PropsProvider m_prov;

		public CompleteMessage(PropsProvider prov, bool showOpen)
		{
			InitializeComponent();
			this.m_prov = prov;
			// This replaces the title set in InitializeComponent, so InitializeComponent must run
			// first.
			this.Text = ((PropsProvider)this.m_prov).GetString(Configuration.MainFormName);
			this.SetImage();
			this.lblMessage.Text = CommonData.ProcessCompletedSuccessfully;
			this.btnOpen.Visible = showOpen;
		}

		private void btnOpen_Click(object o, EventArgs e)
		{
			// The output path is read when the button is clicked, not when the dialog is built, so
			// later changes to the provider are picked up.
			string src = (string)((PropsProvider)this.m_prov).GetString(Configuration.OutputFile);
			string src2 = (string)Path.GetDirectoryName(src);
			FileUtils.OpenDirectory(src2);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.btnOK = new Button();
			this.btnOpen = new Button();
			this.m_pic = new PictureBox();
			((ISupportInitialize)this.m_pic).BeginInit();
			base.SuspendLayout();
			this.lblMessage.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.lblMessage.Location = new Point(66, 9);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(274, 48);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Message";
			this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
			this.btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(270, 65);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(70, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOpen.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOpen.Image = (global::Free3DPhotoMaker.Properties.Resources.OpenFolder);
			this.btnOpen.Location = new Point(232, 65);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new Size(32, 23);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnOpen.UseVisualStyleBackColor = true;
			this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
			this.m_pic.Location = new Point(12, 9);
			this.m_pic.Name = "m_pic";
			this.m_pic.Size = new Size(48, 48);
			this.m_pic.SizeMode = PictureBoxSizeMode.CenterImage;
			this.m_pic.TabIndex = 3;
			this.m_pic.TabStop = false;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(352, 96);
			base.Controls.Add(this.m_pic);
			base.Controls.Add(this.btnOpen);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.lblMessage);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "CompleteMessage";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = CommonData.ProcessCompletedSuccessfully;
			((ISupportInitialize)this.m_pic).EndInit();
			base.ResumeLayout(false);
		}

		private void SetImage()
		{
			this.m_pic.Image = ((Icon)SystemIcons.Information).ToBitmap();
		}
	}
}
