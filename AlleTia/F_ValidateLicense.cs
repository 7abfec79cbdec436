/*
 * Runs a license activation dialog. The constructor takes the status that caused the dialog to
 * open, picks a reason message, and enables the trial option for only one status. The Load handler
 * then shows that reason, or asks whether to continue. The user either types a code, which is
 * regrouped with dashes as it is typed, or fills in customer details for a trial. The button
 * handler checks those inputs, awaits Licensing.Activation.ActivateProduct and maps each result to
 * a message, setting IsProductActivated and closing the form on the results that end the dialog.
 */
using ZalviRix.Core.NetFramework.Activation;
using ZalviRix.Core.NetFramework.Activation.Enums;
using Licensing;
using MetroFramework;
using MetroFramework.Forms;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlleTia;

namespace AlleTia
{
    /// <summary>
    /// Activation dialog. Callers read IsProductActivated after it closes. Only an "Activated"
    /// result (ActivationOk, the only success ActivateProduct returns) sets it true. Declining the first
    /// prompt, or a limit or trial-start result, closes it with false.
    /// </summary>
    public class F_ValidateLicense : MetroForm
    {
        private System.Windows.Forms.TextBox textBox_Licencia;
        private System.Windows.Forms.Button button_ValidarLicencia;
        private System.Windows.Forms.RadioButton radioButton_ActivacionConCodigo;
        private System.Windows.Forms.RadioButton radioButton_ActivacionDePrueba;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_Email;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_Phone;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox_CodigoDistribuidor;
        private MetroFramework.Controls.MetroProgressBar metroProgressBar1;

        /// <summary>
        /// Designer container for components; it is released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Reason text shown by the Load handler. It starts as the _CR_MENU_TREE_MESSAGE resource,
        /// which Load treats as "no reason to show", and the constructor replaces it for most
        /// statuses. Because it is static, the value belongs to the class rather than to one dialog
        /// instance.
        /// </summary>
        private static string razondeapertura = LanguageLocalization._CR_MENU_TREE_MESSAGE;

        //Esta propiedad está solo para buscar si el producto se ha activado, para que la vuelva true debe de haberse logrado la activación del producto, si está activado solo se quita el formulario
        //En otro caso hay que cerrar la aplicación.
        public bool IsProductActivated
        {
            get;
            private set;
        } = false;

        //Esta propiedad es para comprobar cuál fue la condición para mostrar el formulario
        public Licensing.Enums.ActivationStatusEnum ActivationStatus
        {
            get;
            private set;
        }

        public bool LicenciaExpirada = false;

        /// <summary>
        /// Records the status for the Load handler and sets the starting radio state. Trial is
        /// disabled except for LicenseEndDateChecked. DeviceMaxActivations and LicenseQuarantine
        /// share one message, and statuses not listed keep the current reason text.
        /// </summary>
        public F_ValidateLicense(Licensing.Enums.ActivationStatusEnum status)
        {
            InitializeComponent();
            this.ActivationStatus = status;

            radioButton_ActivacionDePrueba.Enabled = false;
            // Checked starts false after InitializeComponent, so this change raises
            // CheckedChanged, which enables the code box and disables the customer group.
            radioButton_ActivacionConCodigo.Checked = true;

            switch (status)
            {
                case Licensing.Enums.ActivationStatusEnum.ProductNotActivated:
                    razondeapertura = LanguageLocalization.messageBox_18;
                    break;
                case Licensing.Enums.ActivationStatusEnum.LicenseEndDateChecked:
                    radioButton_ActivacionDePrueba.Enabled = true;
                    radioButton_ActivacionConCodigo.Checked = true;
                    break;
                case Licensing.Enums.ActivationStatusEnum.DeviceMaxActivations:
                    razondeapertura = LanguageLocalization.messageBox_22;
                    break;
                case Licensing.Enums.ActivationStatusEnum.DeviceMaxActivationsWaitTime:
                    razondeapertura = LanguageLocalization.messageBox_23;
                    break;
                case Licensing.Enums.ActivationStatusEnum.LicenseQuarantine:
                    razondeapertura = LanguageLocalization.messageBox_22;
                    break;
                case Licensing.Enums.ActivationStatusEnum.InvalidActivation:
                    razondeapertura = LanguageLocalization.messageBox_24;
                    break;
            }
        }

        //Para colocar los guiones en el textbox de licencia:
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // The caret position is captured before Text is replaced, because assigning Text does
            // not keep the caret where it was.
            int cursorPosition = this.textBox_Licencia.SelectionStart;

            // Strips everything but letters and digits, so pasted dashes or spaces are removed
            // before regrouping.
            string onlyChars = new String(
                textBox_Licencia.Text.Where(char.IsLetterOrDigit).ToArray());

            string formatted = string.Empty;

            // For each character, add the character to the formatted
            // string, and check if we need to append a dash character:
            for (int i = 0; i < onlyChars.Length; i++)
            {
                // This is because we don't need to append a dash
                // if we've reached the end of the onlyChars string.
                if (i > 0 && i % 5 is 0)
                {
                    // A dash goes before every fifth character after the first: "ABCDE12345X"
                    // becomes "ABCDE-12345-X".
                    formatted += "-";
                }

                formatted += onlyChars[i];
            }

            // 29 is five groups of five characters plus four dashes, so any sixth group is cut
            // off.
            if (formatted.Length > 29)
            {
                formatted = formatted.Substring(0, 29); // Only get up to 29 chars
            }

            // The handler is detached while Text is set, so the assignment does not raise
            // TextChanged and re-enter this method.
            textBox_Licencia.TextChanged -= new EventHandler(textBox1_TextChanged);
            this.textBox_Licencia.Text = formatted;
            textBox_Licencia.TextChanged += new EventHandler(textBox1_TextChanged);

            //Para evitar que el usuario ponga el cursor en un lugar en el que todavía no hay nada
            this.textBox_Licencia.SelectionStart = cursorPosition;

            // If the character before the restored caret is a dash and the caret is not at the
            // end, the caret moves one position right. For example, in "ABCDE-12345" a caret at 6
            // becomes 7.
            if (this.textBox_Licencia.SelectionStart > 0 && 
                this.textBox_Licencia.SelectionStart < this.textBox_Licencia.Text.Length &&
                this.textBox_Licencia.Text[this.textBox_Licencia.SelectionStart - 1] == '-')
            {
                this.textBox_Licencia.SelectionStart += 1;
            }
        }

        /// <summary>
        /// Validates the inputs for the chosen mode, builds the license string and the customer
        /// data, awaits ActivateProduct and handles the result. The button is disabled with a
        /// working caption while this runs, and it is restored both on an exception and after the
        /// result switch.
        /// </summary>
        private async void button_ValidarLicencia_Click(object sender, EventArgs e)
        {
            //Validaciones:
            try
            {
                // Code mode needs a non-empty code, and trial mode needs a name, email and phone,
                // while the vendor code may stay empty. Each failed check shows its own message
                // and returns before any control is changed.
                if (string.IsNullOrEmpty(this.textBox_Licencia.Text) && this.radioButton_ActivacionConCodigo.Checked)
                {
                    MessageBox.Show(
                        LanguageLocalization._F_Acerca_De__2_,
                        this.Text, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                //Solo si es la versión de prueba.
                if (string.IsNullOrEmpty(this.textBox_Name.Text) && this.radioButton_ActivacionDePrueba.Checked)
                {
                    MessageBox.Show(
                        LanguageLocalization._F_Acerca_De__3_,
                        this.Text, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                if (string.IsNullOrEmpty(this.textBox_Email.Text) && this.radioButton_ActivacionDePrueba.Checked)
                {
                    MessageBox.Show(
                        LanguageLocalization._F_Acerca_De__4_,
                        this.Text, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                if (string.IsNullOrEmpty(this.textBox_Phone.Text) && this.radioButton_ActivacionDePrueba.Checked)
                {
                    MessageBox.Show(
                        LanguageLocalization._F_Acerca_De__5_,
                        this.Text, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(
                    LanguageLocalization._F_Acerca_De__6_, 
                    this.Text,
                     MessageBoxButtons.OK,
                      MessageBoxIcon.Error);
                return;
            }

            this.button_ValidarLicencia.Text = LanguageLocalization._F_Acerca_De__7_;
            this.button_ValidarLicencia.Enabled = false;


            string licencia = this.textBox_Licencia.Text;

            Licensing.Schemas.CostumerData costumerData = null;

            // License string sent for a trial. It is chosen by product id and falls back to the
            // _CR_MENU_TREE_MESSAGE resource for any other product. Code mode ignores it and sends
            // the typed text, dashes included.
            string dynamicLicense = LanguageLocalization._CR_MENU_TREE_MESSAGE;
            string productId = Globals.ProductId;

            switch (productId)
            {
                case AlleTiaSettings.Product110Id:
                    dynamicLicense = LanguageLocalization.NewFiles;
                    break;
                case AlleTiaBackUpSettings.Product201Id:
                    dynamicLicense = LanguageLocalization.Our_Settings;
                    break;
            }

            if (this.radioButton_ActivacionDePrueba.Checked)
            {
                licencia = dynamicLicense;

                // Customer data is built only for a trial; in code mode null is passed to
                // ActivateProduct.
                costumerData = new Licensing.Schemas.CostumerData()
                {
                    Name = this.textBox_Name.Text,
                    Email = this.textBox_Email.Text,
                    PhoneNumber = this.textBox_Phone.Text,
                    VendorCode = this.textBox_CodigoDistribuidor.Text,
                    Company = "Prueba"
                };
            }

            Licensing.Enums.ActivationResults status;

            try
            {
                //Ocultar el botón para que no lo pueda presionar:
                Button buttonClicked = (Button)sender;
                buttonClicked.Visible = false;
                this.metroProgressBar1.Visible = true;
                // Application.DoEvents lets the hidden button and the shown progress bar repaint
                // before the awaited call.
                Application.DoEvents();
                // int.Parse throws if Globals.ProductId is not a whole number. That, and any
                // exception from ActivateProduct, lands in the catch below, which shows the
                // message and re-enables the button.
                status = await Licensing.Activation.ActivateProduct(licencia, costumerData, int.Parse(Globals.ProductId));

                buttonClicked.Visible = true;
                this.metroProgressBar1.Visible = false;
                buttonClicked = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.button_ValidarLicencia.Text = LanguageLocalization._F_Main_Service_BTN_VALIDATEACTIVATIONCODE;
                this.button_ValidarLicencia.Enabled = true;
                return;
            }

            // Incompatible product id, NotActivatedExpiredActivationCode and ExpiredActivationCode
            // show an error and leave the dialog open for another try. Any result not listed here
            // shows nothing and only falls through to the button reset.
            switch (status)
            {
                case Licensing.Enums.ActivationResults.Activated:
                    MessageBox.Show(
                        LanguageLocalization.messageBox_25,
                        LanguageLocalization.messageBox_26, 
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    this.IsProductActivated = true;
                    this.Close();
                    break;
                case Licensing.Enums.ActivationResults.NotActivatedIncompatibleProductId:
                    MessageBox.Show(
                        LanguageLocalization.messageBox_29,
                        LanguageLocalization.messageBox_28,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    break;
                case Licensing.Enums.ActivationResults.NotActivatedExpiredActivationCode:
                    MessageBox.Show(
                        LanguageLocalization.messageBox_30,
                        LanguageLocalization.messageBox_28,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    break;
                case Licensing.Enums.ActivationResults.ExpiredActivationCode:
                    MessageBox.Show(
                        LanguageLocalization.messageBox_31,
                        LanguageLocalization.messageBox_28,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    break;
                case Licensing.Enums.ActivationResults.LimitReached:
                    MessageBox.Show(
                        this,
                        LanguageLocalization.messageBox_32,
                        LanguageLocalization.messageBox_28,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    this.IsProductActivated = false;
                    this.Close();
                    break;
                case Licensing.Enums.ActivationResults.StartingTrialPeriod:
                    MessageBox.Show(
                        this,
                        LanguageLocalization.messageBox_33,
                        LanguageLocalization.messageBox_28,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    this.IsProductActivated = false;
                    this.Close();
                    break;
            }

            // Runs after every result, including those that already closed the form: it restores
            // the caption, enables the button and hides the progress bar.
            this.button_ValidarLicencia.Text = LanguageLocalization._F_Main_Service_BTN_VALIDATEACTIVATIONCODE;
            this.button_ValidarLicencia.Enabled = true;
            this.metroProgressBar1.Visible = false;
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Both radios sit in the same container, so checking the trial radio unchecks this one and
        /// also runs this handler. The code box is enabled only in code mode, and the customer
        /// group only in trial mode.
        /// </summary>
        private void radioButton_ActivacionConCodigo_CheckedChanged(object sender, EventArgs e)
        {
            this.button_ValidarLicencia.Enabled = true;
            this.textBox_Licencia.Enabled = this.radioButton_ActivacionConCodigo.Checked;
            this.groupBox1.Enabled = !this.radioButton_ActivacionConCodigo.Checked;
        }

        /// <summary>
        /// For ProductNotActivated, asks Yes/No with the reason text and closes the dialog on any
        /// answer but Yes; that case returns without the error box. For other statuses, the reason
        /// is shown as an error only if it differs from its starting resource value.
        /// </summary>
        private void F_ValidateLicense_Load(object sender, EventArgs e)
        {
            switch (this.ActivationStatus)
            {
                case Licensing.Enums.ActivationStatusEnum.ProductNotActivated:
                    DialogResult result = MessageBox.Show(
                        razondeapertura,
                        LanguageLocalization.messageBox_34, 
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    if (result != DialogResult.Yes)
                        this.Close();
                    return;
            }

            if (razondeapertura != LanguageLocalization._CR_MENU_TREE_MESSAGE)
                MessageBox.Show(
                    razondeapertura,
                    LanguageLocalization.messageBox_34, 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Blocks typed characters other than letters, digits and control keys such as Backspace.
        /// Pasted text still arrives through Ctrl+V and is filtered by the TextChanged handler
        /// instead.
        /// </summary>
        private void textBox_Licencia_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsLetterOrDigit(e.KeyChar) && !char.IsControl(e.KeyChar))//permitir solo alfanuméricos
            {
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The customer group starts disabled and the progress bar hidden, and
        /// the validate button is the AcceptButton, so Enter triggers validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox_Licencia = new System.Windows.Forms.TextBox();
            this.button_ValidarLicencia = new System.Windows.Forms.Button();
            this.radioButton_ActivacionConCodigo = new System.Windows.Forms.RadioButton();
            this.radioButton_ActivacionDePrueba = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox_CodigoDistribuidor = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_Email = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_Phone = new System.Windows.Forms.TextBox();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.metroProgressBar1 = new MetroFramework.Controls.MetroProgressBar();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox_Licencia
            // 
            this.textBox_Licencia.Location = new System.Drawing.Point(13, 124);
            this.textBox_Licencia.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textBox_Licencia.Name = "textBox_Licencia";
            this.textBox_Licencia.Size = new System.Drawing.Size(367, 26);
            this.textBox_Licencia.TabIndex = 0;
            this.textBox_Licencia.Tag = "activationCode";
            this.textBox_Licencia.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox_Licencia.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_Licencia_KeyPress);
            // 
            // button_ValidarLicencia
            // 
            this.button_ValidarLicencia.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_ValidarLicencia.Location = new System.Drawing.Point(276, 425);
            this.button_ValidarLicencia.Name = "button_ValidarLicencia";
            this.button_ValidarLicencia.Size = new System.Drawing.Size(116, 27);
            this.button_ValidarLicencia.TabIndex = 9;
            this.button_ValidarLicencia.Text = LanguageLocalization._F_Main_Service_BTN_VALIDATEACTIVATIONCODE;
            this.button_ValidarLicencia.UseVisualStyleBackColor = true;
            this.button_ValidarLicencia.Click += new System.EventHandler(this.button_ValidarLicencia_Click);
            // 
            // radioButton_ActivacionConCodigo
            // 
            this.radioButton_ActivacionConCodigo.AutoSize = true;
            this.radioButton_ActivacionConCodigo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_ActivacionConCodigo.Location = new System.Drawing.Point(16, 92);
            this.radioButton_ActivacionConCodigo.Name = "radioButton_ActivacionConCodigo";
            this.radioButton_ActivacionConCodigo.Size = new System.Drawing.Size(193, 24);
            this.radioButton_ActivacionConCodigo.TabIndex = 4;
            this.radioButton_ActivacionConCodigo.Text = "Activation code";
            this.radioButton_ActivacionConCodigo.UseVisualStyleBackColor = true;
            this.radioButton_ActivacionConCodigo.CheckedChanged += new System.EventHandler(this.radioButton_ActivacionConCodigo_CheckedChanged);
            // 
            // radioButton_ActivacionDePrueba
            // 
            this.radioButton_ActivacionDePrueba.AutoSize = true;
            this.radioButton_ActivacionDePrueba.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radioButton_ActivacionDePrueba.Location = new System.Drawing.Point(16, 173);
            this.radioButton_ActivacionDePrueba.Name = "radioButton_ActivacionDePrueba";
            this.radioButton_ActivacionDePrueba.Size = new System.Drawing.Size(248, 24);
            this.radioButton_ActivacionDePrueba.TabIndex = 5;
            this.radioButton_ActivacionDePrueba.Text = "Trial activation";
            this.radioButton_ActivacionDePrueba.UseVisualStyleBackColor = true;
            this.radioButton_ActivacionDePrueba.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.textBox_CodigoDistribuidor);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.textBox_Email);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.textBox_Phone);
            this.groupBox1.Controls.Add(this.textBox_Name);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(16, 203);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(376, 207);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Customer data";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 140);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(306, 20);
            this.label5.TabIndex = 7;
            this.label5.Text = "Vendor code";
            // 
            // textBox_CodigoDistribuidor
            // 
            this.textBox_CodigoDistribuidor.Location = new System.Drawing.Point(6, 167);
            this.textBox_CodigoDistribuidor.Name = "textBox_CodigoDistribuidor";
            this.textBox_CodigoDistribuidor.Size = new System.Drawing.Size(358, 26);
            this.textBox_CodigoDistribuidor.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 77);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 20);
            this.label4.TabIndex = 5;
            this.label4.Text = "Email";
            // 
            // textBox_Email
            // 
            this.textBox_Email.Location = new System.Drawing.Point(6, 100);
            this.textBox_Email.Name = "textBox_Email";
            this.textBox_Email.Size = new System.Drawing.Size(204, 26);
            this.textBox_Email.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(212, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 20);
            this.label3.TabIndex = 3;
            this.label3.Text = "Phone";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBox_Phone
            // 
            this.textBox_Phone.Location = new System.Drawing.Point(216, 100);
            this.textBox_Phone.Name = "textBox_Phone";
            this.textBox_Phone.Size = new System.Drawing.Size(148, 26);
            this.textBox_Phone.TabIndex = 3;
            // 
            // textBox_Name
            // 
            this.textBox_Name.Location = new System.Drawing.Point(6, 48);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(358, 26);
            this.textBox_Name.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Name";
            // 
            // metroProgressBar1
            // 
            this.metroProgressBar1.Location = new System.Drawing.Point(16, 425);
            this.metroProgressBar1.Name = "metroProgressBar1";
            this.metroProgressBar1.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.metroProgressBar1.Size = new System.Drawing.Size(376, 27);
            this.metroProgressBar1.Style = MetroFramework.MetroColorStyle.Blue;
            this.metroProgressBar1.TabIndex = 10;
            this.metroProgressBar1.Visible = false;
            // 
            // F_ValidateLicense
            // 
            this.AcceptButton = this.button_ValidarLicencia;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 479);
            this.Controls.Add(this.metroProgressBar1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.radioButton_ActivacionDePrueba);
            this.Controls.Add(this.radioButton_ActivacionConCodigo);
            this.Controls.Add(this.button_ValidarLicencia);
            this.Controls.Add(this.textBox_Licencia);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "F_ValidateLicense";
            this.ShowIcon = false;
            this.Text = "License activation";
            this.Load += new System.EventHandler(this.F_ValidateLicense_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
