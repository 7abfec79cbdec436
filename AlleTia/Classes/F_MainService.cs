/*
 * Builds the backup window entirely in code. Every control is a public field created with its
 * Spanish text, so code outside the form can reach each one directly; the constructor only
 * arranges them. The option checkboxes and inputs stack in a panel that fills the form, the source
 * kinds go under an "Agregar" menu, the tools go under "Herramientas", and two buttons sit in a
 * toolbar.
 */
using System.Windows.Forms;

namespace AlleTia.Classes
{
    /// <summary>
    /// Main window of the desktop program. Its own source is not part of these files: this plain
    /// form holds only the controls VersionsBuilder shows or hides for each edition.
    /// </summary>
    public class F_MainService : Form
    {
        /// <summary>
        /// Field initializers run before the constructor body, so every control already exists when
        /// the constructor places it. None of them gets an event handler here.
        /// </summary>
        public ToolStripButton btn_AddAutomatic = new ToolStripButton("Agregar automático");
        public ToolStripButton toolStripButton_deleteBackupsList = new ToolStripButton("Eliminar respaldos");
        public ToolStripMenuItem empresaCompacToolStripMenuItem = new ToolStripMenuItem("Empresa Compac");
        public ToolStripMenuItem baseDeDatosSQLServerToolStripMenuItem = new ToolStripMenuItem("Base de datos SQL Server");
        public ToolStripMenuItem basesDeDatosDeRestauranteToolStripMenuItem = new ToolStripMenuItem("Bases de datos de restaurante");
        public ToolStripMenuItem archivoToolStripMenuItem = new ToolStripMenuItem("Archivo");
        public ToolStripMenuItem carpetaDirectorioDeWindowsToolStripMenuItem = new ToolStripMenuItem("Carpeta de Windows");
        public ToolStripMenuItem carpetaDeRedToolStripMenuItem = new ToolStripMenuItem("Carpeta de red");
        public ToolStripMenuItem imagenDeWindowsToolStripMenuItem = new ToolStripMenuItem("Imagen de Windows");
        public ToolStripMenuItem crearRespaldoDeWindowsToolStripMenuItem = new ToolStripMenuItem("Crear respaldo de Windows");
        public ToolStripMenuItem eliminarSelecciónParaRespaldoToolStripMenuItem = new ToolStripMenuItem("Eliminar selección para respaldo");
        public ToolStripMenuItem restaurarRespaldosDeSQLServerToolStripMenuItem = new ToolStripMenuItem("Restaurar respaldos de SQL Server");
        public CheckBox checkBox_CopyCompacCompanyFolder = new CheckBox { Text = "Copiar carpeta de la empresa" };
        public CheckBox checkBox_AddNewCompanies = new CheckBox { Text = "Agregar empresas nuevas" };
        public CheckBox checkBox_CompressDirectories_Files = new CheckBox { Text = "Comprimir carpetas y archivos" };
        public CheckBox checkBox_KeepLocalBackUpCopy = new CheckBox { Text = "Conservar copia local" };
        public CheckBox checkBox_LocalBackupOnly = new CheckBox { Text = "Solo copia local" };
        public Label label3 = new Label { Text = "Carpeta local:" };
        public TextBox textBox_LocalCopyPath = new TextBox();
        public Button button_SearchLocalBackupDirectory = new Button { Text = "..." };
        public Label label_MaximumBackups = new Label { Text = "Respaldos máximos:" };
        /// <summary>
        /// Left at the control's defaults, range 0 to 100 and value 0. Setting Value above Maximum
        /// throws, so a larger limit needs Maximum raised first.
        /// </summary>
        public NumericUpDown numericUpDown_MaxBackups = new NumericUpDown();

        public F_MainService()
        {
            Text = "Respaldos";
            // Top-down flow stacks the controls in the order they are added. Wrapping is on by
            // default, so a new column starts when the form is too short.
            var options = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            options.Controls.AddRange(new Control[] { checkBox_CopyCompacCompanyFolder, checkBox_AddNewCompanies,
                checkBox_CompressDirectories_Files, checkBox_KeepLocalBackUpCopy, checkBox_LocalBackupOnly, label3,
                textBox_LocalCopyPath, button_SearchLocalBackupDirectory, label_MaximumBackups, numericUpDown_MaxBackups });
            // The null is the image argument, and the items after it become the drop-down entries
            // in the order given.
            var add = new ToolStripMenuItem("Agregar", null, empresaCompacToolStripMenuItem, baseDeDatosSQLServerToolStripMenuItem,
                basesDeDatosDeRestauranteToolStripMenuItem, archivoToolStripMenuItem, carpetaDirectorioDeWindowsToolStripMenuItem,
                carpetaDeRedToolStripMenuItem, imagenDeWindowsToolStripMenuItem);
            var tools = new ToolStripMenuItem("Herramientas", null, crearRespaldoDeWindowsToolStripMenuItem,
                eliminarSelecciónParaRespaldoToolStripMenuItem, restaurarRespaldosDeSQLServerToolStripMenuItem);
            // Docking follows z-order, and each Add puts a control behind the earlier ones. So the
            // menu strip, added last, docks first at the top, the toolbar docks under it, and the
            // fill panel takes the space left. Adding the panel last would let the strips cover
            // it.
            Controls.Add(options);
            Controls.Add(new ToolStrip(btn_AddAutomatic, toolStripButton_deleteBackupsList));
            Controls.Add(new MenuStrip { Items = { add, tools } });
        }
    }
}
