using System;

namespace AlleTia.Schemas
{
    /// <summary>
    /// Owner of a company license, with read and write permissions as bytes rather than strings as
    /// in DatabaseOwner.
    /// </summary>
    public class Owners
    {
        //UUID del contador
        public Guid GuidOwner;
        //Número de licencia de la empresa
        public Guid GuidCompany;
        //Tipo de licencia del contador "Contador"
        public string ApplicationType;
        //Tipo de contador si es Mirror o titular
        public string MemberType;
        //Permiso de lectura para el contador
        public byte Read;
        //Permiso de escritura para el contador
        public byte Write;

    }
}
