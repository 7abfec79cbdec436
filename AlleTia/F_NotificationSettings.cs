/*
 * Edits the notification settings kept by GeneralConfigurationsService: a list of email addresses,
 * a list of WhatsApp numbers, an on/off switch and a computer alias. The constructor fills the
 * controls from one stored configuration. Each handler then writes its change straight back by
 * fetching the current configuration, replacing one field and calling Update, so the list boxes
 * serve as the source of the saved lists. Adding a phone number is asynchronous: the add button
 * starts a WhatsApp check and a one-second timer, and each tick reads the shared result field to
 * keep the number, reject it, or give up when the countdown ends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MetroFramework.Forms;
using ZalviRix.Local.Api.Client;
using ZalviRix.Notifications;
using ZalviRix.Notifications.Enums;

namespace AlleTia
{
    public partial class F_NotificationSettings : MetroForm
    {
        /// <summary>
        /// Countdown for the pending phone check. RunValidatePhoneNumber sets it to 120, and each
        /// one-second tick lowers it by one.
        /// </summary>
        private int _secondsLeft;
        /// <summary>
        /// One service instance is used for every load and save on this form.
        /// </summary>
        private readonly GeneralConfigurationsService _generalConfigurationsService;
        /// <summary>
        /// Written by RunValidation when the check finishes within its countdown and read on each
        /// timer tick. It goes back to NotYet after every outcome so the next number starts clean.
        /// </summary>
        private VerificationResult _verificationCompleted = VerificationResult.NotYet;

        public F_NotificationSettings()
        {
            InitializeComponent();
            _generalConfigurationsService = new GeneralConfigurationsService();
            GeneralConfiguration generalConfigurations = _generalConfigurationsService.Get();
            // When the product id equals this fixed value, the WhatsApp tab is removed so its
            // controls are never shown. The phone list box is still filled below.
            if (Globals.ProductId == "284F66691B01_ProductiQ") 
            {
                tabControl1.TabPages.RemoveByKey("tabPage2"); 
            }
            foreach (string email in generalConfigurations.EmailNotificationList)
            {
                listBox_EmailList.Items.Add(email);
            }
            foreach (string whatsApp in generalConfigurations.WhatsAppNotificationList)
            {
                listBox_PhoneNumbers.Items.Add(whatsApp);
            }
            // Setting Checked and Text here runs their change handlers whenever the stored values
            // differ from the designer defaults. Those handlers write the same values back to
            // storage.
            checkBox_EnableSendNotifications.Checked = generalConfigurations.EnableSendNotifications;
            textBox_ComputerAlias.Text = generalConfigurations.ComputerAlias;
        }

        private void button_AddEmail_Click(object sender, EventArgs e)
        {
            try
            {
                // The text is added exactly as typed, then the whole email list is rebuilt from
                // the list box and saved over the stored one. If Get or Update throws, the new
                // entry stays in the list box and the text box keeps its text.
                listBox_EmailList.Items.Add(textBox_Email.Text);
                List<string> mailList = new List<string>();
                foreach (string item in listBox_EmailList.Items)
                {
                    mailList.Add(item);
                }
                GeneralConfiguration generalConfigurations = _generalConfigurationsService.Get();
                generalConfigurations.EmailNotificationList = mailList;
                _generalConfigurationsService.Update(generalConfigurations);
                textBox_Email.Text = string.Empty;
            }
            catch (Exception ex)
            {
                Commons.Logger.WriteExceptionInLog(ex, "F_ConfigNotifications.cs");
                MessageBox.Show("Unexpected error adding email to list", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ConfiguracionNotificaciones_Load(object sender, EventArgs e)
        {
        }

        private void button_RemoveEmail_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selection, SelectedItem is null and this line throws, which the catch
                // reports as an error. Remove matches by value, so among duplicate addresses the
                // first equal entry is removed.
                string mailToRemove = listBox_EmailList.SelectedItem.ToString();
                listBox_EmailList.Items.Remove(mailToRemove);
                List<string> mailList = new List<string>();
                foreach (object item in listBox_EmailList.Items)
                {
                    mailList.Add(item.ToString());
                }
                GeneralConfiguration generalConfigurations = _generalConfigurationsService.Get();
                generalConfigurations.EmailNotificationList = mailList;
                _generalConfigurationsService.Update(generalConfigurations);
                MessageBox.Show("Email removed from list");
                // The button stays disabled until the next selection change turns it back on.
                button_RemoveEmail.Enabled = false;
            }
            catch (Exception ex)
            {
                Commons.Logger.WriteExceptionInLog(ex, "F_ConfigNotifications.cs");
                MessageBox.Show("Unexpected error removing mail from list", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void listBox_EmailList_SelectedIndexChanged(object sender, EventArgs e)
        {
            button_RemoveEmail.Enabled = true;
        }

        private void button_Sortir_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void checkBox_EnableSendNotifications_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                GeneralConfiguration generalConfigurations = _generalConfigurationsService.Get();
                generalConfigurations.EnableSendNotifications = checkBox_EnableSendNotifications.Checked;
                _generalConfigurationsService.Update(generalConfigurations);
            }
            catch (Exception ex)
            {
                Commons.Logger.WriteExceptionInLog(ex, "F_ConfigNotifications.cs");
                MessageBox.Show("Unexpected error enabling send/disable notifications", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBox_ComputerName_TextChanged(object sender, EventArgs e)
        {
            // Every text change, including each keystroke, saves the alias at once.
            GeneralConfiguration generalConfigurations = _generalConfigurationsService.Get();
            generalConfigurations.ComputerAlias = ((TextBox)sender).Text;
            _generalConfigurationsService.Update(generalConfigurations);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Both inputs stay disabled until the timer reaches an outcome, so the masked text
            // cannot change while the check runs. RunValidation and the Approve branch both rely
            // on that text.
            button_AddNewPhoneNumber.Enabled = false;
            maskedTextBox_NewPhoneNumber.Enabled = false;
            RunValidatePhoneNumber();
        }

        private void RunValidatePhoneNumber()
        {
            // Example: starting at 120, the first tick shows 119 and the timeout branch is reached
            // on the 120th tick, about two minutes later. The check runs without being awaited,
            // and the timer starts right after it.
            _secondsLeft = 120;
            RunValidation(maskedTextBox_NewPhoneNumber.Text);
            timer_UpdateLabelValidate.Enabled = true;
        }

        private void timer_UpdateLabelValidate_Tick(object sender, EventArgs e)
        {
            // The countdown label appears from the first tick onward. Outcomes are tested before
            // the timeout, so a result already present on the last tick still wins.
            _secondsLeft--;
            label_Validating.Text = $@"Wait to whatsApp validation, seconds left: {_secondsLeft}";
            label_Validating.Visible = true;
            if (_verificationCompleted == VerificationResult.Approve)
            {
                timer_UpdateLabelValidate.Enabled = false;
                label_Validating.Visible = false;
                button_AddNewPhoneNumber.Enabled = true;
                MessageBox.Show("Number has been added successfully", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                _verificationCompleted = VerificationResult.NotYet;
                // The approved number goes to the top of the list, then the full list is saved
                // over the stored WhatsApp list. The masked box still holds the checked number
                // here, so it is read before being cleared.
                listBox_PhoneNumbers.Items.Insert(0, maskedTextBox_NewPhoneNumber.Text);
                List<string> phoneList = new List<string>();
                foreach (string item in listBox_PhoneNumbers.Items)
                {
                    phoneList.Add(item);
                }
                GeneralConfiguration generalConfigurations = _generalConfigurationsService.Get();
                generalConfigurations.WhatsAppNotificationList = phoneList;
                _generalConfigurationsService.Update(generalConfigurations);
                maskedTextBox_NewPhoneNumber.Text = string.Empty;
                maskedTextBox_NewPhoneNumber.Enabled = true;
            }
            else if (_verificationCompleted == VerificationResult.NotApprove)
            {
                timer_UpdateLabelValidate.Enabled = false;
                label_Validating.Visible = false;
                button_AddNewPhoneNumber.Enabled = true;
                maskedTextBox_NewPhoneNumber.Enabled = true;
                MessageBox.Show("This number is not available in Whatsapp", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _verificationCompleted = VerificationResult.NotYet;
            }
            // This is the timeout branch, taken only when no outcome came on this tick. It keeps no
            // number; a check that ends later is dropped by RunValidation.
            else if (_secondsLeft == 0)
            {
                timer_UpdateLabelValidate.Enabled = false;
                label_Validating.Visible = false;
                button_AddNewPhoneNumber.Enabled = true;
                maskedTextBox_NewPhoneNumber.Enabled = true;
                MessageBox.Show("An unexpected error occurred while verifying the number, please try again later.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async System.Threading.Tasks.Task RunValidation(string phoneNumber)
        {
           // Awaited from the UI thread, the assignment resumes on that thread, the same one the
           // timer ticks on. A result that comes after its countdown ended, or for another number,
           // is dropped.
           VerificationResult result = await WhatsApp.ValidatePhoneNumber(phoneNumber);
           if (timer_UpdateLabelValidate.Enabled && phoneNumber == maskedTextBox_NewPhoneNumber.Text) _verificationCompleted = result;
        }

        private void listBox_PhoneNumbers_SelectedIndexChanged(object sender, EventArgs e)
        {
            button_DeleteSelectedPhoneNumber.Enabled = true;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selection the click does nothing. Remove matches by value, so among
                // duplicate numbers the first equal entry is removed.
                if (listBox_PhoneNumbers.SelectedItem != null)
                {
                    string phoneToRemove = listBox_PhoneNumbers.SelectedItem.ToString();
                    listBox_PhoneNumbers.Items.Remove(phoneToRemove);
                    List<string> phoneList = new List<string>();
                    foreach (string item in listBox_PhoneNumbers.Items)
                    {
                        phoneList.Add(item);
                    }
                    GeneralConfiguration generalConfigurations = _generalConfigurationsService.Get();
                    generalConfigurations.WhatsAppNotificationList = phoneList;
                    _generalConfigurationsService.Update(generalConfigurations);
                    MessageBox.Show("Phone number removed from list");
                    button_DeleteSelectedPhoneNumber.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Commons.Logger.WriteExceptionInLog(ex, "F_ConfigNotifications.cs");
                MessageBox.Show("Unexpected error removing mail from list", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
