using MetroFramework;
using MetroFramework.Controls;
using System.Drawing;
using System.Windows.Forms;
namespace AlleTia
{
    partial class F_NewBackupTaskName
    {
        private System.ComponentModel.IContainer components = null;

        private MetroTextBox metroTextBox1;
        private MetroButton metroButton1;
        private MetroLabel metroLabel_TaskExist;
        public MetroRadioButton radioButton_DirectoryDiferential;
        public MetroRadioButton radioButton_WindowsImage;
        public MetroRadioButton radioButton_FullCopy;
        public MetroRadioButton radioButton_SoftRestaurant;
        private MetroLabel metroLabel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.metroTextBox1 = new MetroTextBox();
            this.metroButton1 = new MetroButton();
            this.metroLabel_TaskExist = new MetroLabel();
            this.radioButton_DirectoryDiferential = new MetroRadioButton();
            this.radioButton_WindowsImage = new MetroRadioButton();
            this.radioButton_FullCopy = new MetroRadioButton();
            this.radioButton_SoftRestaurant = new MetroRadioButton();
            this.metroLabel1 = new MetroLabel();
            this.SuspendLayout();
            // 
            // metroTextBox1
            // 
            this.metroTextBox1.CustomButton.Image = null;
            this.metroTextBox1.CustomButton.Location = new Point(366, 2);
            this.metroTextBox1.CustomButton.Name = "";
            this.metroTextBox1.CustomButton.Size = new Size(23, 23);
            this.metroTextBox1.CustomButton.Style = MetroColorStyle.Blue;
            this.metroTextBox1.CustomButton.TabIndex = 1;
            this.metroTextBox1.CustomButton.Theme = MetroThemeStyle.Light;
            this.metroTextBox1.CustomButton.UseSelectable = true;
            this.metroTextBox1.CustomButton.Visible = false;
            this.metroTextBox1.FontSize = MetroTextBoxSize.Tall;
            this.metroTextBox1.Lines = new string[0];
            this.metroTextBox1.Location = new Point(23, 228);
            this.metroTextBox1.MaxLength = 50;
            this.metroTextBox1.Name = nameof(metroTextBox1);
            this.metroTextBox1.PasswordChar = '\0';
            this.metroTextBox1.PromptText = "";
            this.metroTextBox1.ScrollBars = ScrollBars.None;
            this.metroTextBox1.SelectedText = "";
            this.metroTextBox1.SelectionLength = 0;
            this.metroTextBox1.SelectionStart = 0;
            this.metroTextBox1.ShortcutsEnabled = true;
            this.metroTextBox1.Size = new Size(392, 28);
            this.metroTextBox1.TabIndex = 0;
            this.metroTextBox1.UseSelectable = true;
            this.metroTextBox1.WaterMark = "";
            this.metroTextBox1.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.metroTextBox1.WaterMarkFont = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            this.metroTextBox1.TextChanged += new System.EventHandler(this.metroTextBox1_TextChanged);
            this.metroTextBox1.KeyPress += new KeyPressEventHandler(this.metroTextBox1_KeyPress);
            // 
            // metroButton1
            // 
            this.metroButton1.FontSize = MetroButtonSize.Medium;
            this.metroButton1.FontWeight = MetroButtonWeight.Regular;
            this.metroButton1.Location = new Point(274, 270);
            this.metroButton1.Name = nameof(metroButton1);
            this.metroButton1.Size = new Size(141, 27);
            this.metroButton1.TabIndex = 1;
            this.metroButton1.Text = "";
            this.metroButton1.UseSelectable = true;
            this.metroButton1.Click += new System.EventHandler(this.metroButton1_Click);
            // 
            // metroLabel_TaskExist
            // 
            this.metroLabel_TaskExist.AutoSize = true;
            this.metroLabel_TaskExist.FontWeight = MetroLabelWeight.Regular;
            this.metroLabel_TaskExist.ForeColor = Color.Firebrick;
            this.metroLabel_TaskExist.Location = new Point(23, 270);
            this.metroLabel_TaskExist.Name = nameof(metroLabel_TaskExist);
            this.metroLabel_TaskExist.Size = new Size(195, 19);
            this.metroLabel_TaskExist.TabIndex = 2;
            this.metroLabel_TaskExist.Text = "";
            this.metroLabel_TaskExist.Visible = false;
            // 
            // radioButton_DirectoryDiferential
            // 
            this.radioButton_DirectoryDiferential.AutoSize = true;
            this.radioButton_DirectoryDiferential.BackgroundImageLayout = ImageLayout.None;
            this.radioButton_DirectoryDiferential.CausesValidation = false;
            this.radioButton_DirectoryDiferential.DisplayFocus = true;
            this.radioButton_DirectoryDiferential.FontSize = MetroCheckBoxSize.Medium;
            this.radioButton_DirectoryDiferential.Location = new Point(23, 102);
            this.radioButton_DirectoryDiferential.Name = nameof(radioButton_DirectoryDiferential);
            this.radioButton_DirectoryDiferential.Size = new Size(188, 19);
            this.radioButton_DirectoryDiferential.TabIndex = 3;
            this.radioButton_DirectoryDiferential.Tag = "";
            this.radioButton_DirectoryDiferential.Text = "";
            this.radioButton_DirectoryDiferential.Theme = MetroThemeStyle.Light;
            this.radioButton_DirectoryDiferential.UseCustomBackColor = true;
            this.radioButton_DirectoryDiferential.UseCustomForeColor = true;
            this.radioButton_DirectoryDiferential.UseSelectable = true;
            this.radioButton_DirectoryDiferential.UseStyleColors = true;
            this.radioButton_DirectoryDiferential.CheckedChanged += new System.EventHandler(this.radioButton_DirectoryDiferential_CheckedChanged);
            // 
            // radioButton_WindowsImage
            // 
            this.radioButton_WindowsImage.AutoSize = true;
            this.radioButton_WindowsImage.Enabled = false;
            this.radioButton_WindowsImage.FontSize = MetroCheckBoxSize.Medium;
            this.radioButton_WindowsImage.Location = new Point(23, 170);
            this.radioButton_WindowsImage.Name = nameof(radioButton_WindowsImage);
            this.radioButton_WindowsImage.Size = new Size(196, 19);
            this.radioButton_WindowsImage.TabIndex = 4;
            this.radioButton_WindowsImage.Tag = "";
            this.radioButton_WindowsImage.Text = "";
            this.radioButton_WindowsImage.Theme = MetroThemeStyle.Light;
            this.radioButton_WindowsImage.UseCustomBackColor = true;
            this.radioButton_WindowsImage.UseCustomForeColor = true;
            this.radioButton_WindowsImage.UseSelectable = true;
            this.radioButton_WindowsImage.UseStyleColors = true;
            this.radioButton_WindowsImage.CheckedChanged += new System.EventHandler(this.radioButton_WindowsImage_CheckedChanged);
            // 
            // radioButton_FullCopy
            // 
            this.radioButton_FullCopy.AutoSize = true;
            this.radioButton_FullCopy.Checked = true;
            this.radioButton_FullCopy.DisplayFocus = true;
            this.radioButton_FullCopy.FontSize = MetroCheckBoxSize.Medium;
            this.radioButton_FullCopy.Location = new Point(23, 68);
            this.radioButton_FullCopy.Name = nameof(radioButton_FullCopy);
            this.radioButton_FullCopy.Size = new Size(345, 19);
            this.radioButton_FullCopy.TabIndex = 5;
            this.radioButton_FullCopy.TabStop = true;
            this.radioButton_FullCopy.Tag = "";
            this.radioButton_FullCopy.Text = "";
            this.radioButton_FullCopy.Theme = MetroThemeStyle.Light;
            this.radioButton_FullCopy.UseCustomBackColor = true;
            this.radioButton_FullCopy.UseCustomForeColor = true;
            this.radioButton_FullCopy.UseSelectable = true;
            this.radioButton_FullCopy.UseStyleColors = true;
            this.radioButton_FullCopy.CheckedChanged += new System.EventHandler(this.radioButton_FullCopy_CheckedChanged);
            // 
            // radioButton_SoftRestaurant
            // 
            this.radioButton_SoftRestaurant.AutoSize = true;
            this.radioButton_SoftRestaurant.FontSize = MetroCheckBoxSize.Medium;
            this.radioButton_SoftRestaurant.Location = new Point(23, 136);
            this.radioButton_SoftRestaurant.Name = nameof(radioButton_SoftRestaurant);
            this.radioButton_SoftRestaurant.Size = new Size(127, 19);
            this.radioButton_SoftRestaurant.TabIndex = 6;
            this.radioButton_SoftRestaurant.Tag = "";
            this.radioButton_SoftRestaurant.Text = "";
            this.radioButton_SoftRestaurant.Theme = MetroThemeStyle.Light;
            this.radioButton_SoftRestaurant.UseCustomBackColor = true;
            this.radioButton_SoftRestaurant.UseCustomForeColor = true;
            this.radioButton_SoftRestaurant.UseSelectable = true;
            this.radioButton_SoftRestaurant.UseStyleColors = true;
            this.radioButton_SoftRestaurant.CheckedChanged += new System.EventHandler(this.radioButton_SoftRestaurant_CheckedChanged);
            // 
            // metroLabel1
            // 
            this.metroLabel1.AutoSize = true;
            this.metroLabel1.FontWeight = MetroLabelWeight.Regular;
            this.metroLabel1.ForeColor = Color.Firebrick;
            this.metroLabel1.Location = new Point(23, 206);
            this.metroLabel1.Name = nameof(metroLabel1);
            this.metroLabel1.Size = new Size(154, 19);
            this.metroLabel1.TabIndex = 7;
            this.metroLabel1.Text = "";
            this.metroLabel1.Visible = false;
            // 
            // F_NewBackupTaskName
            // 
            this.AcceptButton = this.metroButton1;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(441, 328);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.radioButton_SoftRestaurant);
            this.Controls.Add(this.radioButton_FullCopy);
            this.Controls.Add(this.radioButton_WindowsImage);
            this.Controls.Add(this.radioButton_DirectoryDiferential);
            this.Controls.Add(this.metroLabel_TaskExist);
            this.Controls.Add(this.metroButton1);
            this.Controls.Add(this.metroTextBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(341, 184);
            this.Name = nameof(F_NewBackupTaskName);
            this.ShowIcon = false;
            this.Text = "";
            this.Load += new System.EventHandler(this.F_NewBackupTaskName_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
