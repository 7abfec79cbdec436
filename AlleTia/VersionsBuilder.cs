/*
 * Adjusts which controls of the main service form and of the new backup task dialog are visible
 * for a given license type. Both methods act only on ZalviRixDe and AlleTia_BackUp; any other
 * license type leaves the forms unchanged. They write straight to public control fields of the
 * passed forms, so those forms must already be constructed, and the values set here replace
 * whatever the forms held.
 */
using ZalviRix.Commons;
using ZalviRix.Core.NetFramework.Activation.Enums;
using System.Drawing;
using System.Windows.Forms;
using AlleTia;
using AlleTia.Classes;

namespace AlleTia
{
    public static class VersionsBuilder
    {
        /// <summary>
        /// Sets visibility on the main form's menu items, checkboxes and backup options. Both cases
        /// hide the automatic add button, the local copy and compression options, and the maximum
        /// backups controls. They differ in which backup sources stay in the menu.
        /// </summary>
        public static void PrepareToVersion(F_MainService f_MainService, LicenseType licenseType)
        {
            switch (licenseType)
            {
                // Restaurant edition: among the source menu items set here, the restaurant
                // databases item is the only one made visible, and the delete-backups-list button
                // is hidden. restaurarRespaldosDeSQLServerToolStripMenuItem is not touched in this
                // case and keeps its current visibility.
                case LicenseType.ZalviRixDe: //Restaurant - 'D'
                    f_MainService.btn_AddAutomatic.Visible = false;
                    f_MainService.toolStripButton_deleteBackupsList.Visible = false;
                    f_MainService.crearRespaldoDeWindowsToolStripMenuItem.Visible = false;
                    f_MainService.eliminarSelecciónParaRespaldoToolStripMenuItem.Visible = false;
                    f_MainService.checkBox_CopyCompacCompanyFolder.Visible = false;
                    f_MainService.checkBox_AddNewCompanies.Visible = false;
                    f_MainService.checkBox_CompressDirectories_Files.Visible = false;
                    f_MainService.checkBox_KeepLocalBackUpCopy.Visible = false;
                    f_MainService.textBox_LocalCopyPath.Visible = false;
                    f_MainService.button_SearchLocalBackupDirectory.Visible = false;
                    f_MainService.checkBox_LocalBackupOnly.Visible = false;
                    f_MainService.label3.Visible = false;
                    f_MainService.numericUpDown_MaxBackups.Visible = false;
                    f_MainService.label_MaximumBackups.Visible = false;
                    f_MainService.empresaCompacToolStripMenuItem.Visible = false;
                    f_MainService.baseDeDatosSQLServerToolStripMenuItem.Visible = false;
                    f_MainService.archivoToolStripMenuItem.Visible = false;
                    f_MainService.imagenDeWindowsToolStripMenuItem.Visible = false;
                    f_MainService.btn_AddAutomatic.Visible = false;
                    f_MainService.basesDeDatosDeRestauranteToolStripMenuItem.Visible = true;
                    f_MainService.carpetaDirectorioDeWindowsToolStripMenuItem.Visible = false;
                    f_MainService.carpetaDeRedToolStripMenuItem.Visible = false;
                    break;
                // Backup edition: the file, Windows folder and network folder items and the
                // delete-backups-list button are shown. The restaurant, SQL Server, Windows image
                // and SQL Server restore items are hidden.
                case LicenseType.AlleTia_BackUp: //New cut de ZalviRix.Server
                    f_MainService.btn_AddAutomatic.Visible = false;
                    f_MainService.toolStripButton_deleteBackupsList.Visible = true;
                    f_MainService.crearRespaldoDeWindowsToolStripMenuItem.Visible = false;
                    f_MainService.eliminarSelecciónParaRespaldoToolStripMenuItem.Visible = false;
                    f_MainService.crearRespaldoDeWindowsToolStripMenuItem.Visible = false;
                    f_MainService.checkBox_CopyCompacCompanyFolder.Visible = false;
                    f_MainService.checkBox_AddNewCompanies.Visible = false;
                    f_MainService.checkBox_CompressDirectories_Files.Visible = false;
                    f_MainService.checkBox_KeepLocalBackUpCopy.Visible = false;
                    f_MainService.textBox_LocalCopyPath.Visible = false;
                    f_MainService.button_SearchLocalBackupDirectory.Visible = false;
                    f_MainService.checkBox_LocalBackupOnly.Visible = false;
                    f_MainService.label3.Visible = false;
                    f_MainService.numericUpDown_MaxBackups.Visible = false;
                    f_MainService.label_MaximumBackups.Visible = false;
                    f_MainService.empresaCompacToolStripMenuItem.Visible = false;
                    f_MainService.baseDeDatosSQLServerToolStripMenuItem.Visible = false;
                    f_MainService.archivoToolStripMenuItem.Visible = true;
                    f_MainService.imagenDeWindowsToolStripMenuItem.Visible = false;
                    f_MainService.btn_AddAutomatic.Visible = false;
                    f_MainService.basesDeDatosDeRestauranteToolStripMenuItem.Visible = false;
                    f_MainService.carpetaDirectorioDeWindowsToolStripMenuItem.Visible = true;
                    f_MainService.carpetaDeRedToolStripMenuItem.Visible = true;
                    f_MainService.restaurarRespaldosDeSQLServerToolStripMenuItem.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Sets which backup type radios the new task dialog offers, and which one starts checked.
        /// </summary>
        public static void PrepareTaskCreation(F_NewBackupTaskName f_NewBackupTaskName, LicenseType licenseType)
        {
            switch (licenseType)
            {
                // Only the restaurant radio stays visible; it is moved to (23, 68) and checked, so
                // the dialog opens with that type selected.
                case LicenseType.ZalviRixDe: //Restaurant - 'D'
                    f_NewBackupTaskName.radioButton_DirectoryDiferential.Visible = false;
                    f_NewBackupTaskName.radioButton_FullCopy.Visible = false;
                    f_NewBackupTaskName.radioButton_WindowsImage.Visible = false;
                    f_NewBackupTaskName.radioButton_SoftRestaurant.Location = new Point(23, 68);
                    f_NewBackupTaskName.radioButton_SoftRestaurant.Checked = true;
                    break;
                case LicenseType.AlleTia_BackUp: //New cut de ZalviRix.Server
                    f_NewBackupTaskName.radioButton_DirectoryDiferential.Visible = true;
                    f_NewBackupTaskName.radioButton_FullCopy.Visible = true;
                    // In this edition the full copy radio takes its caption from a different
                    // localized resource.
                    f_NewBackupTaskName.radioButton_FullCopy.Text = LanguageLocalization._F_Nueva_Tarea_De_Respaldo_RADIO_CUSTOMFULLCOPYBAK;
                    f_NewBackupTaskName.radioButton_WindowsImage.Visible = false;
                    // The restaurant radio is hidden and unchecked, so it cannot remain the
                    // selected type. It is still moved to (23, 68), as in the restaurant case.
                    f_NewBackupTaskName.radioButton_SoftRestaurant.Visible = false;
                    f_NewBackupTaskName.radioButton_SoftRestaurant.Location = new Point(23, 68);
                    f_NewBackupTaskName.radioButton_SoftRestaurant.Checked = false;
                    break;
            }
        }
    }
}
