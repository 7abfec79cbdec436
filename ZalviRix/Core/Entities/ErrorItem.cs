using System;

namespace ZalviRix.Core.Entities
{
    /// <summary>
    /// An immutable error record. Its time is taken from the local clock when it is built.
    /// </summary>
    public struct ErrorItem
    {
        /// <summary>
        /// If no level is given, it defaults to 4, which is the lowest level, log only.
        /// </summary>
        public ErrorItem(string description, string exception, int errorLeve = 4)
        {
            Description = description;
            Exception = exception;
            // Local time, unlike the UTC times kept in BackupOperationResult.
            ErrorDateTime = DateTime.Now;
            ErrorLevel = errorLeve;
        }

        /// <summary>
        /// Descripción del evento ocurrido 
        /// </summary>
        public string Description { get; }
        
        /// <summary>
        /// Exepción ocurrida
        /// </summary>
        public string Exception { get; }
        
        /// <summary>
        /// Fecha -hora de la ocurrencia del error
        /// </summary>
        public DateTime ErrorDateTime { get; }
        
        /// <summary>
        /// Nivel del evento ocurrido.
        /// 0- Critico 
        /// 1- Presentación al usuario
        /// 2- se presenta al usuario pero el proceso continua si encuentra otro error
        /// 3- Informativo otro evento
        /// 4- Log
        /// </summary>
        public int ErrorLevel { get; }
    }
}
