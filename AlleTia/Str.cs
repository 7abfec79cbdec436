namespace AlleTia
{
    /// <summary>
    /// Texts of the desktop program's views.
    /// </summary>
    public static class Str
    {
        public static class View_BackupTasks
        {
            /// <summary>
            /// Name offered for a new task; {0} is the highest task id so far.
            /// </summary>
            public const string DefaultTaskName = "Tarea de respaldo {0}";

            public static class CreateTask
            {
                public const string ButtonEditTask = "Guardar cambios";
            }
        }
    }
}
