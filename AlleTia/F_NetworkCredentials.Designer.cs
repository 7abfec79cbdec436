namespace AlleTia
{
    partial class F_NetworkCredentials
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_SaveCredentials = new System.Windows.Forms.Button();
            this.label_TituloRuta = new System.Windows.Forms.Label();
            this.textbox_NetworkPath = new System.Windows.Forms.TextBox();
            this.metroLabel2 = new System.Windows.Forms.Label();
            this.metroLabel3 = new System.Windows.Forms.Label();
            this.txtbox_User = new System.Windows.Forms.TextBox();
            this.textBox_Password = new System.Windows.Forms.TextBox();
            this.button_SearchLocalBackupDirectory = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btn_SaveCredentials
            // 
            this.btn_SaveCredentials.Location = new System.Drawing.Point(301, 254);
            this.btn_SaveCredentials.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_SaveCredentials.Name = "btn_SaveCredentials";
            this.btn_SaveCredentials.Size = new System.Drawing.Size(161, 53);
            this.btn_SaveCredentials.TabIndex = 0;
            this.btn_SaveCredentials.Text = "Guardar";
            this.btn_SaveCredentials.Click += new System.EventHandler(this.btn_SaveCredentials_Click);
            // 
            // label_TituloRuta
            // 
            this.label_TituloRuta.AutoSize = true;
            this.label_TituloRuta.Location = new System.Drawing.Point(16, 17);
            this.label_TituloRuta.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_TituloRuta.Name = "label_TituloRuta";
            this.label_TituloRuta.Size = new System.Drawing.Size(135, 21);
            this.label_TituloRuta.TabIndex = 1;
            this.label_TituloRuta.Text = "Ruta local o de red";
            // 
            // textbox_NetworkPath
            // 
            this.textbox_NetworkPath.Location = new System.Drawing.Point(16, 52);
            this.textbox_NetworkPath.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textbox_NetworkPath.Multiline = true;
            this.textbox_NetworkPath.Name = "textbox_NetworkPath";
            this.textbox_NetworkPath.Size = new System.Drawing.Size(407, 88);
            this.textbox_NetworkPath.TabIndex = 2;
            this.textbox_NetworkPath.Text = "{Ruta de directorio de red}";
            this.textbox_NetworkPath.TextChanged += new System.EventHandler(this.textbox_NetworkPath_TextChanged);
            // 
            // metroLabel2
            // 
            this.metroLabel2.AutoSize = true;
            this.metroLabel2.Location = new System.Drawing.Point(16, 166);
            this.metroLabel2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(120, 21);
            this.metroLabel2.TabIndex = 3;
            this.metroLabel2.Text = "dominio\\usuario";
            // 
            // metroLabel3
            // 
            this.metroLabel3.AutoSize = true;
            this.metroLabel3.Location = new System.Drawing.Point(233, 166);
            this.metroLabel3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.metroLabel3.Name = "metroLabel3";
            this.metroLabel3.Size = new System.Drawing.Size(87, 21);
            this.metroLabel3.TabIndex = 4;
            this.metroLabel3.Text = "Contraseña";
            // 
            // txtbox_User
            // 
            this.txtbox_User.Location = new System.Drawing.Point(17, 203);
            this.txtbox_User.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtbox_User.Name = "txtbox_User";
            this.txtbox_User.Size = new System.Drawing.Size(195, 29);
            this.txtbox_User.TabIndex = 5;
            // 
            // textBox_Password
            // 
            this.textBox_Password.Location = new System.Drawing.Point(233, 201);
            this.textBox_Password.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.PasswordChar = '*';
            this.textBox_Password.Size = new System.Drawing.Size(190, 29);
            this.textBox_Password.TabIndex = 6;
            // 
            // button_SearchLocalBackupDirectory
            // 
            this.button_SearchLocalBackupDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_SearchLocalBackupDirectory.AutoSize = true;
            this.button_SearchLocalBackupDirectory.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_SearchLocalBackupDirectory.Location = new System.Drawing.Point(428, 52);
            this.button_SearchLocalBackupDirectory.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button_SearchLocalBackupDirectory.Name = "button_SearchLocalBackupDirectory";
            this.button_SearchLocalBackupDirectory.Size = new System.Drawing.Size(41, 34);
            this.button_SearchLocalBackupDirectory.TabIndex = 29;
            this.button_SearchLocalBackupDirectory.Text = "...";
            this.button_SearchLocalBackupDirectory.UseVisualStyleBackColor = true;
            this.button_SearchLocalBackupDirectory.Click += new System.EventHandler(this.button_SearchLocalBackupDirectory_Click);
            // 
            // F_NetworkCredentials
            // 
            this.AcceptButton = this.btn_SaveCredentials;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(475, 321);
            this.Controls.Add(this.button_SearchLocalBackupDirectory);
            this.Controls.Add(this.textBox_Password);
            this.Controls.Add(this.txtbox_User);
            this.Controls.Add(this.metroLabel3);
            this.Controls.Add(this.metroLabel2);
            this.Controls.Add(this.textbox_NetworkPath);
            this.Controls.Add(this.label_TituloRuta);
            this.Controls.Add(this.btn_SaveCredentials);
            this.Font = new System.Drawing.Font("Segoe UI Light", 12F);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "F_NetworkCredentials";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Seleccion de ruta";
            this.Load += new System.EventHandler(this.F_NetworkCredentials_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btn_SaveCredentials;
        private System.Windows.Forms.Label label_TituloRuta;
        private System.Windows.Forms.TextBox textbox_NetworkPath;
        private System.Windows.Forms.Label metroLabel2;
        private System.Windows.Forms.Label metroLabel3;
        private System.Windows.Forms.TextBox txtbox_User;
        private System.Windows.Forms.TextBox textBox_Password;
        private System.Windows.Forms.Button button_SearchLocalBackupDirectory;
    }
}
