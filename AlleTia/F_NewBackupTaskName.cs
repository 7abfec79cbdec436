using ZalviRix.Core.NetFramework.Activation.Enums;
using ZalviRix.Core.Enumerations;
using MetroFramework.Forms;
using System;
using System.Linq;
using System.Windows.Forms;
namespace AlleTia
{
    public partial class F_NewBackupTaskName : MetroForm
    {
        #region Declaración de variables

        int _maxSchedulerEventId = 0;
        private bool isEditingTask = false;

        /// <summary>
        /// Nombre de la copia de seguridad que establece el usuario.
        /// Si se establece el valor y se asigna a la propiedad Text del metroTextBox1 se dispara el evento metroTextBox1_TextChanged
        /// que realiza el filtrado de caracteres de forma automática
        /// </summary>
        public string NewName { get; private set; } = string.Empty;
        /// <summary>
        /// Si es true muestra una etiqueta roja indicando que el nombre de la tarea que se ha introducido ya está utilizado
        /// </summary>
        public bool ShowNameExistesLabel { get; set; } = false;
        /// <summary>
        /// Indica si se a creado una nueva tara de copia de seguridad
        /// </summary>
        public bool CreateOk { get; private set; } = false;
        /// <summary>
        /// This matches radioButton_FullCopy, which the designer starts checked.
        /// </summary>
        public BackupTypeEnum BackupType { get; private set; } = BackupTypeEnum.DuplicateFileSystem;

        #endregion


        #region Constructor
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="licenseType">Indica el tipo de tarea que se va usar
        /// Solo se usa para mostrar el label promocioanl de para la versión Freemium</param>
        public F_NewBackupTaskName(LicenseType licenseType, int maxSchedulerEventId)
        {
            InitializeComponent();
            VersionsBuilder.PrepareTaskCreation(this, licenseType);
            _maxSchedulerEventId = maxSchedulerEventId;
        }

        /// <summary>
        /// Constructor para la edición de tareas de backup
        /// </summary>
        /// <param name="currentTaskName">Nombre de la tarea actual</param>
        public F_NewBackupTaskName(LicenseType licenseType, string title, string currentTaskName)
        {
            InitializeComponent();
            VersionsBuilder.PrepareTaskCreation(this, licenseType);
            Text = title;
            NewName = currentTaskName;
            isEditingTask = true;

            // In edit mode the task type cannot be switched to full copy or differential.
            radioButton_DirectoryDiferential.Enabled = false;
            radioButton_FullCopy.Enabled = false;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Método que carga la vista.
        /// </summary>
        private void F_NewBackupTaskName_Load(object sender, EventArgs e)
        {
            if (isEditingTask)
            {
                // Assigning Text runs the TextChanged filter, so a stored name with other
                // characters is cleaned before it is shown.
                metroTextBox1.Text = NewName;
                metroButton1.Text = Str.View_BackupTasks.CreateTask.ButtonEditTask;
            }
            else
                metroTextBox1.Text = string.Format(Str.View_BackupTasks.DefaultTaskName, _maxSchedulerEventId);

            // This is read only at load, so the caller must set ShowNameExistesLabel before
            // showing the form.
            metroLabel_TaskExist.Visible = ShowNameExistesLabel;
            // Closing the dialog any way other than the button leaves this false.
            CreateOk = false;
        }

        /// <summary>
        /// Evento click del botón crear.
        /// Ocultar la vista y estableces la propiedad CreateOk como true
        /// </summary>
        private void metroButton1_Click(object sender, EventArgs e)
        {
            NewName = metroTextBox1.Text.Trim();
            CreateOk = true;
            // Hiding instead of closing keeps NewName, BackupType and CreateOk readable by the
            // caller.
            Hide();
        }

        private void radioButton_FullCopy_CheckedChanged(object sender, EventArgs e) => BackupType = BackupTypeEnum.DuplicateFileSystem;
        private void radioButton_DirectoryDiferential_CheckedChanged(object sender, EventArgs e) => BackupType = BackupTypeEnum.DifferentialFilesBackup;
        private void radioButton_WindowsImage_CheckedChanged(object sender, EventArgs e) => BackupType = BackupTypeEnum.WindowsImageBackup;
        private void radioButton_SoftRestaurant_CheckedChanged(object sender, EventArgs e) => BackupType = BackupTypeEnum.SoftRestaurant;

        #endregion

        #region ------- Filtrado de caracteres --------

        private void metroTextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters pass so that Backspace and clipboard shortcuts still work.
            if (!IsValidChar(e.KeyChar, metroTextBox1.Text) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void metroTextBox1_TextChanged(object sender, EventArgs e)
        {
            string currentText = metroTextBox1.Text;
            // For example, "  Mi  copia! 2 " becomes "Mi copia 2".
            string filteredText = FilterValidText(currentText);

            if (currentText != filteredText)
            {
                // Assigning Text raises TextChanged again, but the second pass finds the text
                // already filtered, so it stops there. Replacing Text moves the caret, so it is
                // put back at the end.
                metroTextBox1.Text = filteredText;
                metroTextBox1.SelectionStart = filteredText.Length;
            }
        }

        private bool IsValidChar(char c, string currentText)
        {
            // Permitir letras, números
            bool isValidSpecialChar = char.IsLetterOrDigit(c);

            if (isValidSpecialChar)
            {
                return true;
            }

            // Permitir espacios solo si no es el primer carácter
            if (c == ' ')
            {
                // A space is refused at the start and at the end because FilterValidText would
                // trim it straight away. Inner spaces are typed by moving the caret back into the
                // text.
                return currentText.Length > 0 && metroTextBox1.SelectionStart > 0 &&
                       metroTextBox1.SelectionStart < currentText.Length;
            }

            return false;
        }

        private string FilterValidText(string text)
        {
            // Filtrar caracteres permitidos
            string filteredText = new string(
                text.Where(c => char.IsLetterOrDigit(c) || c == ' ')
                    .ToArray()
            );

            // Eliminar espacios al inicio y al final
            filteredText = filteredText.Trim();

            // Reemplazar múltiples espacios por un solo espacio
            filteredText = string.Join(" ",
                filteredText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
            );

            return filteredText;
        }

        #endregion ----- Filtrado de caracteres

    }
}
