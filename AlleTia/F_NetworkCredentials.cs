/*
 * Dialog that collects a local or network folder path, plus a user and password for network paths,
 * and exposes the outcome through read-only properties once it closes. On save, a path that
 * Utils.IsNetworkFolder accepts is tried with Utils.ConnectToNetworkDrive and the typed
 * credentials, and the dialog closes only if that succeeds. Any other path is stored and the
 * dialog closes at once. The path box's TextChanged handler turns the credential boxes on or off,
 * and the folder browser either fills the path box or sets SelectedPath directly.
 */
using System;
using System.Windows.Forms;

namespace AlleTia
{
    public partial class F_NetworkCredentials : Form
    {
        public bool _connected { get; private set; }
        public string _user { get; private set; }
        public string _password { get; private set; }
        /// <summary>
        /// Both branches assign the path box's Text, which raises TextChanged, so the credential
        /// boxes start enabled or disabled to match the initial path. An empty argument also
        /// replaces the designer's placeholder text with a blank box.
        /// </summary>
        public F_NetworkCredentials(string networkPath = "")
        {
            InitializeComponent();
            if (networkPath == "")
            {
                textbox_NetworkPath.Enabled = true;
                textbox_NetworkPath.ReadOnly = false;
                textbox_NetworkPath.Text = string.Empty;
                return;
            }
            textbox_NetworkPath.Text = networkPath;

            textbox_NetworkPath.ReadOnly = false;
        }
        /// <summary>
        /// Stays empty unless a local path is saved, a network path is saved after connecting, or
        /// a network folder is picked in the browser.
        /// </summary>
        public string SelectedPath { get; private set; } = string.Empty;
        private void F_NetworkCredentials_Load(object sender, EventArgs e)
        {

        }

        private void btn_SaveCredentials_Click(object sender, EventArgs e)
        {
            try
            {
                if (Utils.IsNetworkFolder(textbox_NetworkPath.Text))
                {
                    // _connected holds the result of the latest attempt only; a failed attempt
                    // leaves _user, _password and SelectedPath at their earlier values.
                    _connected = Utils.ConnectToNetworkDrive(textbox_NetworkPath.Text, txtbox_User.Text, textBox_Password.Text);

                    if (_connected)
                    {
                        if (_connected)
                        {

                            // When both are blank (the current account), the literal text "null"
                            // is stored in each.
                            if (string.IsNullOrEmpty(txtbox_User.Text) && string.IsNullOrEmpty(textBox_Password.Text))
                            {
                                _user = "null";
                                _password = "null";
                            }
                            else
                            {
                                _user = txtbox_User.Text;
                                _password = textBox_Password.Text;
                            }
                            SelectedPath = textbox_NetworkPath.Text;

                            MessageBox.Show("Conexión verificada y guardada.");


                            Close();
                        }

                    }
                    else
                    {
                        MessageBox.Show("No fue posible conectarse a la unidad de red, verifique el usuario, contraseña y la disponibilidad de acceso al directorio de red.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    SelectedPath = textbox_NetworkPath.Text;
                    Close();
                }


            }
            catch (Exception)
            {
                // Any exception from the check or the connection ends here, and the dialog stays
                // open without changing the stored values.
                MessageBox.Show("No fue posible conectarse a la unidad de red, el detalle del error lo podrá encontrar en el log de la aplicación");
            }

        }

        private void button_SearchLocalBackupDirectory_Click(object sender, EventArgs e)
        {
            var folderChooser = new FolderBrowserDialog();
            DialogResult folderChooserResult = folderChooser.ShowDialog();

            // With ||, a non-blank SelectedPath is taken even when the dialog did not return OK.
            if (folderChooserResult == DialogResult.OK || !string.IsNullOrWhiteSpace(folderChooser.SelectedPath))
            {
                if (Utils.IsNetworkFolder(folderChooser.SelectedPath))
                {
                    // The converted network path goes straight to SelectedPath. The text box and
                    // credential boxes are left unchanged, and no connection is tried.
                    SelectedPath = Utils.GetNetWorkPath(folderChooser.SelectedPath);
                }
                else
                {
                    textbox_NetworkPath.Text = folderChooser.SelectedPath;
                }
            }
        }

        private void textbox_NetworkPath_TextChanged(object sender, EventArgs e)
        {

            // Only a leading double backslash enables the credentials. Every edit to such a path
            // clears the user and password typed so far.
            if (textbox_NetworkPath.Text.StartsWith(@"\\"))
            {
                txtbox_User.Text = string.Empty;
                textBox_Password.Text = string.Empty;
                txtbox_User.ReadOnly = false;
                textBox_Password.ReadOnly = false;

                txtbox_User.Enabled = true;
                textBox_Password.Enabled = true;
            }
            else
            {
                txtbox_User.ReadOnly = true;
                textBox_Password.ReadOnly = true;

                txtbox_User.Enabled = false;
                textBox_Password.Enabled = false;
            }
        }
    }
}
