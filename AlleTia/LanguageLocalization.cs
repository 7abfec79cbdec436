/*
 * Holds the Spanish texts of the licence activation and task dialogs as compile-time constants,
 * one per prompt, button, message or caption.
 */
namespace AlleTia
{
    /// <summary>
    /// Resource texts the licence and task dialogs show.
    /// </summary>
    public static class LanguageLocalization
    {
        /// <summary>
        /// Being const, each text is copied into the code that reads it when that code compiles, so
        /// an edit here shows only after the callers are rebuilt.
        /// </summary>
        public const string _CR_MENU_TREE_MESSAGE = "Seleccione una opción del menú.";
        public const string NewFiles = "Archivos nuevos";
        public const string Our_Settings = "Nuestra configuración";
        /// <summary>
        /// One prompt per activation field: code, name, e-mail and phone number.
        /// </summary>
        public const string _F_Acerca_De__2_ = "Escriba el código de activación.";
        public const string _F_Acerca_De__3_ = "Escriba su nombre.";
        public const string _F_Acerca_De__4_ = "Escriba su correo electrónico.";
        public const string _F_Acerca_De__5_ = "Escriba su número de teléfono.";
        public const string _F_Acerca_De__6_ = "No fue posible revisar los datos escritos.";
        public const string _F_Acerca_De__7_ = "Validando...";
        public const string _F_Main_Service_BTN_VALIDATEACTIVATIONCODE = "Validar";
        public const string _F_Nueva_Tarea_De_Respaldo_RADIO_CUSTOMFULLCOPYBAK = "Copia completa personalizada";
        /// <summary>
        /// A yes-or-no question; the other messageBox texts state an outcome or serve as a caption.
        /// </summary>
        public const string messageBox_18 = "El producto no está activado. ¿Desea activarlo ahora?";
        public const string messageBox_22 = "La licencia no pudo verificarse en este equipo. Active el producto de nuevo.";
        public const string messageBox_23 = "Se alcanzó el máximo de activaciones de este equipo. Espere antes de intentar de nuevo.";
        public const string messageBox_24 = "Los datos de activación no son válidos. Active el producto de nuevo.";
        public const string messageBox_25 = "El producto se activó correctamente.";
        /// <summary>
        /// This text and messageBox_28 and messageBox_34 are short enough to read as captions, not
        /// messages.
        /// </summary>
        public const string messageBox_26 = "Activación";
        public const string messageBox_28 = "Error de activación";
        public const string messageBox_29 = "El código no corresponde a este producto.";
        public const string messageBox_30 = "La licencia está vencida.";
        public const string messageBox_31 = "El código de activación ha vencido.";
        public const string messageBox_32 = "Se alcanzó el límite de equipos para este código.";
        public const string messageBox_33 = "Comienza el periodo de prueba.";
        public const string messageBox_34 = "Licencia";
    }
}
