using System;

namespace AlleTia.Schemas
{
    /// <summary>
    /// Owner of a company database and its read and write permissions, as strings.
    /// </summary>
    public class DatabaseOwner
    {
        //UUID del contador
        public Guid guidOwner { get; set; }
        //Tipo de licencia del contador "Contador"
        public string applicationType { get; set; }
        //Tipo de contador si es Mirror o titular
        public string memberType { get; set; }
        //Permiso de lectura para el contador
        public string read { get; set; }
        //Permiso de escritura para el contador
        public string write { get; set; }
    }
}
