namespace AlleTia
{
    partial class F_NotificationSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button_AddEmail = new System.Windows.Forms.Button();
            this.listBox_EmailList = new System.Windows.Forms.ListBox();
            this.textBox_Email = new System.Windows.Forms.TextBox();
            this.button_RemoveEmail = new System.Windows.Forms.Button();
            this.label_email = new System.Windows.Forms.Label();
            this.checkBox_EnableSendNotifications = new MetroFramework.Controls.MetroCheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_ComputerAlias = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label_Validating = new System.Windows.Forms.Label();
            this.maskedTextBox_NewPhoneNumber = new System.Windows.Forms.MaskedTextBox();
            this.listBox_PhoneNumbers = new System.Windows.Forms.ListBox();
            this.button_AddNewPhoneNumber = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.button_DeleteSelectedPhoneNumber = new System.Windows.Forms.Button();
            this.timer_UpdateLabelValidate = new System.Windows.Forms.Timer(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_AddEmail
            // 
            this.button_AddEmail.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.button_AddEmail.Location = new System.Drawing.Point(307, 26);
            this.button_AddEmail.Margin = new System.Windows.Forms.Padding(4);
            this.button_AddEmail.Name = "button_AddEmail";
            this.button_AddEmail.Size = new System.Drawing.Size(70, 30);
            this.button_AddEmail.TabIndex = 2;
            this.button_AddEmail.Text = "Add";
            this.button_AddEmail.UseVisualStyleBackColor = true;
            this.button_AddEmail.Click += new System.EventHandler(this.button_AddEmail_Click);
            // 
            // listBox_EmailList
            // 
            this.listBox_EmailList.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.listBox_EmailList.FormattingEnabled = true;
            this.listBox_EmailList.ItemHeight = 17;
            this.listBox_EmailList.Location = new System.Drawing.Point(4, 62);
            this.listBox_EmailList.Margin = new System.Windows.Forms.Padding(4);
            this.listBox_EmailList.Name = "listBox_EmailList";
            this.listBox_EmailList.Size = new System.Drawing.Size(378, 123);
            this.listBox_EmailList.TabIndex = 3;
            this.listBox_EmailList.SelectedIndexChanged += new System.EventHandler(this.listBox_EmailList_SelectedIndexChanged);
            // 
            // textBox_Email
            // 
            this.textBox_Email.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.textBox_Email.Location = new System.Drawing.Point(4, 28);
            this.textBox_Email.Margin = new System.Windows.Forms.Padding(4);
            this.textBox_Email.Multiline = true;
            this.textBox_Email.Name = "textBox_Email";
            this.textBox_Email.Size = new System.Drawing.Size(288, 28);
            this.textBox_Email.TabIndex = 1;
            // 
            // button_RemoveEmail
            // 
            this.button_RemoveEmail.Enabled = false;
            this.button_RemoveEmail.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.button_RemoveEmail.Location = new System.Drawing.Point(3, 191);
            this.button_RemoveEmail.Margin = new System.Windows.Forms.Padding(4);
            this.button_RemoveEmail.Name = "button_RemoveEmail";
            this.button_RemoveEmail.Size = new System.Drawing.Size(121, 29);
            this.button_RemoveEmail.TabIndex = 3;
            this.button_RemoveEmail.Text = "Remove selected";
            this.button_RemoveEmail.UseVisualStyleBackColor = true;
            this.button_RemoveEmail.Click += new System.EventHandler(this.button_RemoveEmail_Click);
            // 
            // label_email
            // 
            this.label_email.AutoSize = true;
            this.label_email.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label_email.Location = new System.Drawing.Point(1, 5);
            this.label_email.Name = "label_email";
            this.label_email.Size = new System.Drawing.Size(161, 19);
            this.label_email.TabIndex = 6;
            this.label_email.Text = "Email to notify:";
            // 
            // checkBox_EnableSendNotifications
            // 
            this.checkBox_EnableSendNotifications.AutoSize = true;
            this.checkBox_EnableSendNotifications.FontSize = MetroFramework.MetroCheckBoxSize.Medium;
            this.checkBox_EnableSendNotifications.Location = new System.Drawing.Point(14, 80);
            this.checkBox_EnableSendNotifications.Name = "checkBox_EnableSendNotifications";
            this.checkBox_EnableSendNotifications.Size = new System.Drawing.Size(218, 19);
            this.checkBox_EnableSendNotifications.TabIndex = 7;
            this.checkBox_EnableSendNotifications.Text = "Enable send notifications";
            this.checkBox_EnableSendNotifications.UseSelectable = true;
            this.checkBox_EnableSendNotifications.CheckedChanged += new System.EventHandler(this.checkBox_EnableSendNotifications_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label1.Location = new System.Drawing.Point(12, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 19);
            this.label1.TabIndex = 9;
            this.label1.Text = "Computer alias:";
            // 
            // textBox_ComputerAlias
            // 
            this.textBox_ComputerAlias.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.textBox_ComputerAlias.Location = new System.Drawing.Point(138, 117);
            this.textBox_ComputerAlias.Margin = new System.Windows.Forms.Padding(4);
            this.textBox_ComputerAlias.Multiline = true;
            this.textBox_ComputerAlias.Name = "textBox_ComputerAlias";
            this.textBox_ComputerAlias.Size = new System.Drawing.Size(259, 28);
            this.textBox_ComputerAlias.TabIndex = 8;
            this.textBox_ComputerAlias.TextChanged += new System.EventHandler(this.textBox_ComputerName_TextChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.tabControl1.Location = new System.Drawing.Point(11, 152);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(392, 291);
            this.tabControl1.TabIndex = 10;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.listBox_EmailList);
            this.tabPage1.Controls.Add(this.button_AddEmail);
            this.tabPage1.Controls.Add(this.textBox_Email);
            this.tabPage1.Controls.Add(this.label_email);
            this.tabPage1.Controls.Add(this.button_RemoveEmail);
            this.tabPage1.Location = new System.Drawing.Point(4, 26);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(384, 261);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Email";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label_Validating);
            this.tabPage2.Controls.Add(this.maskedTextBox_NewPhoneNumber);
            this.tabPage2.Controls.Add(this.listBox_PhoneNumbers);
            this.tabPage2.Controls.Add(this.button_AddNewPhoneNumber);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.button_DeleteSelectedPhoneNumber);
            this.tabPage2.Location = new System.Drawing.Point(4, 26);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(384, 261);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "WhatsApp";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label_Validating
            // 
            this.label_Validating.AutoSize = true;
            this.label_Validating.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label_Validating.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
            this.label_Validating.Location = new System.Drawing.Point(198, 37);
            this.label_Validating.Name = "label_Validating";
            this.label_Validating.Size = new System.Drawing.Size(75, 19);
            this.label_Validating.TabIndex = 13;
            this.label_Validating.Text = "Validating...";
            this.label_Validating.Visible = false;
            // 
            // maskedTextBox_NewPhoneNumber
            // 
            this.maskedTextBox_NewPhoneNumber.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.maskedTextBox_NewPhoneNumber.Location = new System.Drawing.Point(6, 31);
            this.maskedTextBox_NewPhoneNumber.Mask = "000000000";
            this.maskedTextBox_NewPhoneNumber.Name = "maskedTextBox_NewPhoneNumber";
            this.maskedTextBox_NewPhoneNumber.Size = new System.Drawing.Size(97, 29);
            this.maskedTextBox_NewPhoneNumber.TabIndex = 12;
            // 
            // listBox_PhoneNumbers
            // 
            this.listBox_PhoneNumbers.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.listBox_PhoneNumbers.FormattingEnabled = true;
            this.listBox_PhoneNumbers.ItemHeight = 17;
            this.listBox_PhoneNumbers.Location = new System.Drawing.Point(4, 66);
            this.listBox_PhoneNumbers.Margin = new System.Windows.Forms.Padding(4);
            this.listBox_PhoneNumbers.Name = "listBox_PhoneNumbers";
            this.listBox_PhoneNumbers.Size = new System.Drawing.Size(378, 123);
            this.listBox_PhoneNumbers.TabIndex = 9;
            this.listBox_PhoneNumbers.SelectedIndexChanged += new System.EventHandler(this.listBox_PhoneNumbers_SelectedIndexChanged);
            // 
            // button_AddNewPhoneNumber
            // 
            this.button_AddNewPhoneNumber.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.button_AddNewPhoneNumber.Location = new System.Drawing.Point(107, 31);
            this.button_AddNewPhoneNumber.Margin = new System.Windows.Forms.Padding(4);
            this.button_AddNewPhoneNumber.Name = "button_AddNewPhoneNumber";
            this.button_AddNewPhoneNumber.Size = new System.Drawing.Size(86, 30);
            this.button_AddNewPhoneNumber.TabIndex = 8;
            this.button_AddNewPhoneNumber.Text = "Add";
            this.button_AddNewPhoneNumber.UseVisualStyleBackColor = true;
            this.button_AddNewPhoneNumber.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label2.Location = new System.Drawing.Point(1, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(161, 19);
            this.label2.TabIndex = 11;
            this.label2.Text = "Phone number to notify:";
            // 
            // button_DeleteSelectedPhoneNumber
            // 
            this.button_DeleteSelectedPhoneNumber.Enabled = false;
            this.button_DeleteSelectedPhoneNumber.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.button_DeleteSelectedPhoneNumber.Location = new System.Drawing.Point(3, 195);
            this.button_DeleteSelectedPhoneNumber.Margin = new System.Windows.Forms.Padding(4);
            this.button_DeleteSelectedPhoneNumber.Name = "button_DeleteSelectedPhoneNumber";
            this.button_DeleteSelectedPhoneNumber.Size = new System.Drawing.Size(190, 29);
            this.button_DeleteSelectedPhoneNumber.TabIndex = 10;
            this.button_DeleteSelectedPhoneNumber.Text = "Remove selected number";
            this.button_DeleteSelectedPhoneNumber.UseVisualStyleBackColor = true;
            this.button_DeleteSelectedPhoneNumber.Click += new System.EventHandler(this.button2_Click);
            // 
            // timer_UpdateLabelValidate
            // 
            this.timer_UpdateLabelValidate.Interval = 1000;
            this.timer_UpdateLabelValidate.Tick += new System.EventHandler(this.timer_UpdateLabelValidate_Tick);
            // 
            // F_NotificationSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 467);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_ComputerAlias);
            this.Controls.Add(this.checkBox_EnableSendNotifications);
            this.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "F_NotificationSettings";
            this.Padding = new System.Windows.Forms.Padding(18, 63, 18, 21);
            this.ShowIcon = false;
            this.Text = "Notification settings";
            this.Load += new System.EventHandler(this.ConfiguracionNotificaciones_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button_AddEmail;
        private System.Windows.Forms.ListBox listBox_EmailList;
        private System.Windows.Forms.TextBox textBox_Email;
        private System.Windows.Forms.Button button_RemoveEmail;
        private System.Windows.Forms.Label label_email;
        private MetroFramework.Controls.MetroCheckBox checkBox_EnableSendNotifications;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_ComputerAlias;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.MaskedTextBox maskedTextBox_NewPhoneNumber;
        private System.Windows.Forms.ListBox listBox_PhoneNumbers;
        private System.Windows.Forms.Button button_AddNewPhoneNumber;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button_DeleteSelectedPhoneNumber;
        private System.Windows.Forms.Label label_Validating;
        private System.Windows.Forms.Timer timer_UpdateLabelValidate;
    }
}
