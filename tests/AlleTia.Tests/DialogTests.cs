/*
 * Exercises the desktop dialogs by setting their controls and clicking their buttons, then checks
 * the message texts, control states and properties each dialog exposes. The licence dialogs run
 * against a licensing backend that has no stored licence and refuses activation. The notification
 * dialog reads and writes the local API through GeneralConfigurationsService. For the web page
 * dialogs, only the WebView2 address is checked. Each test body is an async lambda passed to
 * Ui.Run, and it awaits Ui.Until before asserting on work that finishes later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlleTia.Classes;
using AlleTia.Forms;
using Licensing;
using Microsoft.Web.WebView2.WinForms;
using Xunit;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.NetFramework.Activation.Enums;
using ZalviRix.Local.Api.Client;
using L = AlleTia.LanguageLocalization;
using Status = Licensing.Enums.ActivationStatusEnum;

namespace AlleTia.Tests
{
    /// <summary>
    /// The desktop dialogs opened under Xvfb and driven through their controls, against the
    /// licence and DataManager stand-ins that ./test.sh starts (the network-path client is in ServiceTests, against the
    /// running service).
    /// </summary>
    public class DialogTests
    {
        [Fact]
        public void LicenceDialogShowsTheReasonOfEachStatus()
        {
            Ui.Run(async () =>
            {
                // Each of the four refusal statuses shows its own reason text when the dialog is
                // shown. LicenseQuarantine uses the same text as DeviceMaxActivations.
                foreach (var (status, reason) in new[] { (Status.DeviceMaxActivations, L.messageBox_22), (Status.DeviceMaxActivationsWaitTime, L.messageBox_23),
                    (Status.LicenseQuarantine, L.messageBox_22), (Status.InvalidActivation, L.messageBox_24) })
                {
                    new F_ValidateLicense(status).Show();
                    Assert.Equal(reason, Ui.Messages.Last());
                }
                // ProductNotActivated asks a question when shown. Answering No hides the dialog
                // without activating anything, and the fifth recorded text, after the four reasons
                // above, is that question.
                Ui.Answer = DialogResult.No;
                var declined = new F_ValidateLicense(Status.ProductNotActivated);
                declined.Show();
                Assert.Equal((5, L.messageBox_18, false, false), (Ui.Messages.Count, Ui.Messages.Last(), declined.Visible, declined.IsProductActivated));
            });
        }

        [Fact]
        public void LicenceValidationNeedsItsFieldsAndIsRefusedByTheLicenceServer()
        {
            Ui.Run(async () =>
            {
                // With Yes the dialog stays open. Clicking validate with an empty code adds the
                // missing-code text after the question, and the button stays enabled because
                // nothing was sent.
                Ui.Answer = DialogResult.Yes;
                var form = new F_ValidateLicense(Status.ProductNotActivated);
                form.Show();
                var validate = form.Find<Button>("button_ValidarLicencia");
                validate.PerformClick();
                Assert.Equal(new[] { L.messageBox_18, L._F_Acerca_De__2_ }, Ui.Messages);
                Assert.True(validate.Enabled); // nothing sent
                var code = form.Find<TextBox>("textBox_Licencia");
                // The box regroups the typed text: the dash is dropped, the letters are split into
                // groups of five, and characters past the 25th are discarded, so "fff" is lost.
                code.Text = "aaaaa-bbbbbcccccdddddeeeeefff";
                Assert.Equal("aaaaa-bbbbb-ccccc-ddddd-eeeee", code.Text);
                validate.PerformClick();
                // While the request runs, the button is disabled and shows the waiting text. The
                // test waits until it is enabled again.
                Assert.Equal((false, L._F_Acerca_De__7_), (validate.Enabled, validate.Text));
                await Ui.Until(() => validate.Enabled);
                // The stand-in refuses (LicenseNotExist), a result the dialog shows nothing for.
                Assert.Equal((2, true, false), (Ui.Messages.Count, form.Visible, form.IsProductActivated));

                var trial = new F_ValidateLicense(Status.LicenseEndDateChecked);
                trial.Show();
                trial.Find<RadioButton>("radioButton_ActivacionDePrueba").Checked = true;
                Assert.False(trial.Find<TextBox>("textBox_Licencia").Enabled);
                validate = trial.Find<Button>("button_ValidarLicencia");
                // Each click reports the first empty field, in the order name, email, phone.
                // Filling that field with "x" moves the next click on to the following field.
                foreach (var (field, missing) in new[] { ("textBox_Name", L._F_Acerca_De__3_), ("textBox_Email", L._F_Acerca_De__4_), ("textBox_Phone", L._F_Acerca_De__5_) })
                {
                    validate.PerformClick();
                    Assert.Equal(missing, Ui.Messages.Last());
                    trial.Find<TextBox>(field).Text = "x";
                }
                // Once all three fields are filled, the click adds no message and disables the
                // button during the request. The refused trial leaves the product not activated.
                var count = Ui.Messages.Count;
                validate.PerformClick();
                Assert.False(validate.Enabled);
                await Ui.Until(() => validate.Enabled);
                Assert.Equal((count, false), (Ui.Messages.Count, trial.IsProductActivated));
            });
        }

        [Fact]
        public void LicenceInformationWithoutStoredLicenceStopsAtTheMissingData()
        {
            Ui.Run(async () =>
            {
                var form = new F_ProductInfoActivation();
                form.Show();
                // Licensing reports no activation data (null): Load ends there and the grid stays empty.
                Assert.IsType<NullReferenceException>(Ui.Errors.Single());
                Assert.True(form.Visible);
                Assert.DoesNotContain(form.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>(), r => !r.IsNewRow);
            });
        }

        [Fact]
        public void NewTaskNameIsFilteredAndGivesBackTheChosenType()
        {
            Ui.Run(async () =>
            {
                // The number 7 becomes the suggested name "Tarea de respaldo 7", and
                // ShowNameExistesLabel makes the name-taken label visible.
                var form = new F_NewBackupTaskName(LicenseType.BACKUP, 7) { ShowNameExistesLabel = true };
                form.Show();
                var name = form.Find<TextBox>("metroTextBox1");
                Assert.Equal(("Tarea de respaldo 7", true), (name.Text, form.Find<Label>("metroLabel_TaskExist").Visible));
                // Each radio button maps to one BackupTypeEnum value, which is read back through
                // BackupType right after it is checked.
                foreach (var (radio, type) in new[] { (form.radioButton_DirectoryDiferential, BackupTypeEnum.DifferentialFilesBackup),
                    (form.radioButton_SoftRestaurant, BackupTypeEnum.SoftRestaurant), (form.radioButton_FullCopy, BackupTypeEnum.DuplicateFileSystem) })
                {
                    radio.Checked = true;
                    Assert.Equal(type, form.BackupType);
                }
                // The name filter drops characters other than letters, digits and spaces,
                // collapses repeated spaces and trims. So "  Mi  copia! #2 " becomes "Mi copia 2".
                // Accepting then sets CreateOk and hides the dialog.
                name.Text = "  Mi  copia! #2 ";
                form.Find<Button>("metroButton1").PerformClick();
                Assert.Equal(("Mi copia 2", true, false), (form.NewName, form.CreateOk, form.Visible));

                // The edit constructor takes a title and the current name. It filters "$" out of
                // "Copia $1" in the same way, relabels the accept button and disables the full
                // copy and differential choices.
                var edit = new F_NewBackupTaskName(LicenseType.BACKUP, "Editar tarea", "Copia $1");
                edit.Show();
                Assert.Equal(("Editar tarea", "Copia 1", Str.View_BackupTasks.CreateTask.ButtonEditTask, false, false), (edit.Text, edit.Find<TextBox>("metroTextBox1").Text,
                    edit.Find<Button>("metroButton1").Text, edit.radioButton_FullCopy.Enabled, edit.radioButton_DirectoryDiferential.Enabled));

                // The licence type decides the choices. ZalviRixDe preselects SoftRestaurant and
                // hides full copy. AlleTia_BackUp relabels full copy, hides SoftRestaurant and
                // preselects DuplicateFileSystem.
                var restaurant = new F_NewBackupTaskName(LicenseType.ZalviRixDe, 1);
                restaurant.Show();
                Assert.Equal((BackupTypeEnum.SoftRestaurant, false), (restaurant.BackupType, restaurant.radioButton_FullCopy.Visible));
                var backup = new F_NewBackupTaskName(LicenseType.AlleTia_BackUp, 1);
                backup.Show();
                Assert.Equal((L._F_Nueva_Tarea_De_Respaldo_RADIO_CUSTOMFULLCOPYBAK, false, BackupTypeEnum.DuplicateFileSystem),
                    (backup.radioButton_FullCopy.Text, backup.radioButton_SoftRestaurant.Visible, backup.BackupType));
            });
        }

        [Fact]
        public void NotificationSettingsAreSavedInTheLocalApi()
        {
            // The settings are seeded through the local API before the form opens, so what the
            // form loads can be compared with known values. Saved reads them back from the same
            // service to show what each control change stored.
            var service = new GeneralConfigurationsService();
            var start = service.Get();
            (start.EmailNotificationList, start.EnableSendNotifications, start.ComputerAlias) = (new List<string> { "ana@local" }, false, "pc-1");
            service.Update(start);
            string Saved() { var c = service.Get(); return $"{string.Join(",", c.EmailNotificationList)} {c.EnableSendNotifications} {c.ComputerAlias}"; }
            Ui.Run(async () =>
            {
                var form = new F_NotificationSettings();
                form.Show();
                var emails = form.Find<ListBox>("listBox_EmailList");
                var alias = form.Find<TextBox>("textBox_ComputerAlias");
                Assert.Equal(("ana@local", "pc-1"), (string.Join(",", emails.Items.Cast<string>()), alias.Text));
                foreach (var email in new[] { "luis@local", "eva@local" })
                {
                    form.Find<TextBox>("textBox_Email").Text = email;
                    form.Find<Button>("button_AddEmail").PerformClick();
                }
                // Selecting an item and then clearing the selection leaves nothing selected, so
                // Remove reports an error. The stored list still holds all three addresses, which
                // shows that each Add was stored immediately.
                emails.SelectedIndex = 0;
                emails.SelectedIndex = -1;
                form.Find<Button>("button_RemoveEmail").PerformClick();
                Assert.Equal(("Unexpected error removing mail from list", "ana@local,luis@local,eva@local False pc-1"), (Ui.Messages.Single(), Saved()));
                // Removing by selected item, ticking the checkbox and editing the alias are each
                // stored right away, with no separate save step.
                emails.SelectedItem = "luis@local";
                form.Find<Button>("button_RemoveEmail").PerformClick();
                var notify = form.Find<CheckBox>("checkBox_EnableSendNotifications");
                notify.Checked = true;
                alias.Text = "oficina";
                Assert.Equal("ana@local,eva@local True oficina", Saved());
                notify.Checked = false;
                Assert.EndsWith("False oficina", Saved());

                // Phone validation: WhatsApp reads the missing activation data, so no answer comes
                // and the dialog counts down.
                form.Find<TabControl>("tabControl1").SelectedIndex = 1;
                // Clicking add with a ten-digit number disables the add button and shows
                // label_Validating with a countdown, whose first value is 119 seconds.
                form.Find<MaskedTextBox>("maskedTextBox_NewPhoneNumber").Text = "5550000000";
                form.Find<Button>("button_AddNewPhoneNumber").PerformClick();
                var validating = form.Find<Label>("label_Validating");
                await Ui.Until(() => validating.Visible);
                Assert.Equal((false, true), (form.Find<Button>("button_AddNewPhoneNumber").Enabled, validating.Text.EndsWith("seconds left: 119")));
            });
        }

        [Fact]
        public void NetworkCredentialsKeepALocalPathAndStopAtAShareThatCannotBeReached()
        {
            Ui.Run(async () =>
            {
                var local = new F_NetworkCredentials();
                local.Show();
                // A path that does not start with a double backslash is taken as it is, with no
                // message. Saving hides the dialog with that path selected.
                local.Find<TextBox>("textbox_NetworkPath").Text = "/tmp/respaldos";
                local.Find<Button>("btn_SaveCredentials").PerformClick();
                Assert.Equal(("/tmp/respaldos", false), (local.SelectedPath, local.Visible));

                var share = new F_NetworkCredentials();
                share.Show();
                // A UNC path with a user and password leads to a connection attempt. When the
                // share cannot be reached, the dialog shows the failure text, stays open, leaves
                // SelectedPath empty and keeps _connected false.
                share.Find<TextBox>("textbox_NetworkPath").Text = @"\\servidor\respaldos";
                share.Find<TextBox>("txtbox_User").Text = "usuario";
                share.Find<TextBox>("textBox_Password").Text = "clave";
                share.Find<Button>("btn_SaveCredentials").PerformClick();
                Assert.StartsWith("No fue posible conectarse a la unidad de red, verifique", Ui.Messages.Single());
                Assert.Equal(("", false, true), (share.SelectedPath, share._connected, share.Visible));
            });
        }

        [Fact]
        public void NetworkCredentialsOpenedWithAShareKeepItAndCheckIt()
        {
            Ui.Run(async () =>
            {
                // The constructor argument fills the path box, and saving checks that share the
                // same way even without a user or password.
                var share = new F_NetworkCredentials(@"\\servidor\respaldos");
                share.Show();
                Assert.Equal(@"\\servidor\respaldos", share.Find<TextBox>("textbox_NetworkPath").Text);
                share.Find<Button>("btn_SaveCredentials").PerformClick();
                Assert.Equal((true, false), (Ui.Messages.Single().StartsWith("No fue posible conectarse a la unidad de red"), share._connected));
            });
        }

        [Fact]
        public void WebPageDialogsOpenOnThePageOfTheirTask()
        {
            // No Edge runtime here: the page is set but the control cannot paint it (BeginPaint).
            Ui.Run(async () =>
            {
                // Each dialog is paired with the page it must load under the fixed local address.
                // The id passed to its constructor ends up in the query string or in the path, and
                // the shutdown page takes no id.
                foreach (var (form, page) in new (Form, string)[] {
                    (new F_AspelCompanies(5), "aspel/companies/new?taskId=5"), (new F_MySqlDatabases(5), "mysql/databases?taskId=5"),
                    (new F_SqlSeverDatabases(5), "sqlserver/databases?taskId=5"), (new F_ContpaqSuiteConnection("5"), "contpaq/connect?taskId=5"),
                    (new F_AddContpaqInstanceToTask("5"), "contpaq/instances/add?taskId=5"), (new F_ManageShoutDownConfiguration(5), "shutdown"),
                    (new F_ShowBrowser("tareas/5"), "tareas/5") })
                {
                    form.Show();
                    var view = form.Controls.OfType<WebView2>().Single();
                    // Source is set asynchronously, so the test waits for it before comparing.
                    // Each form is closed before the next one is shown.
                    await Ui.Until(() => view.Source != null);
                    Assert.Equal(("http://127.0.0.1:51605/" + page, true), (view.Source.ToString(), form.Visible));
                    form.Close();
                }
            });
        }

        [Fact]
        public void EditionsHideTheMainWindowControlsTheyDoNotOffer()
        {
            Ui.Run(async () =>
            {
                var main = new F_MainService();
                main.Show();
                (bool, bool, bool, bool, bool, bool) Shown() => (main.basesDeDatosDeRestauranteToolStripMenuItem.Available, main.archivoToolStripMenuItem.Available,
                    main.carpetaDeRedToolStripMenuItem.Available, main.toolStripButton_deleteBackupsList.Available,
                    main.restaurarRespaldosDeSQLServerToolStripMenuItem.Available, main.numericUpDown_MaxBackups.Visible);
                // PrepareToVersion runs twice on the same window, and the second call turns back
                // on items the first one hid. So each edition sets every one of these controls
                // rather than only hiding some.
                VersionsBuilder.PrepareToVersion(main, LicenseType.ZalviRixDe);
                Assert.Equal((true, false, false, false, true, false), Shown());
                VersionsBuilder.PrepareToVersion(main, LicenseType.AlleTia_BackUp);
                Assert.Equal((false, true, true, true, false, false), Shown());
            });
        }
    }
}
