using System;

namespace AlleTia.Schemas
{
    /// <summary>
    /// Metadata of one company's databases, split into Documents and Others sections.
    /// </summary>
    public class DatabaseDirectory
    {
        //Id único de la base de datos
        public long idDataBase { get; set; }
        //Guid de la empresa
        public Guid GuidCompany { get; set; }
        //Versión de 0302 o 0401
        public string Version { get; set; }
        //Nombre de la empresa
        public string NombreEmpresa { get; set; }
        /*****************Sección Documents****************/
        //Nombre de la DB con información de los Documentos
        public string DB_DocumentsMetadata { get; set; }
        //Versión de la estructura de tablas de los Documentos
        public decimal Ver_DocumentsMetadata { get; set; }
        //Nombre de la base de datos del contenido de los Documentos
        public string DB_DocumentsContent { get; set; }
        //Versión del contenido de los Documentos
        public decimal Ver_DocumentsContent { get; set; }

        /*************Sección Others*********************/
        //Nombre de la DB con información de los Otros
        public string DB_OthersMetadata { get; set; }
        //Versión de la estructura de tablas de los Otros
        public decimal Ver_OthersMetadata { get; set; }
        //Nombre de la base de datos del contenido de los Otros
        public string DB_OthersContent { get; set; }
        //Versión del contenido de los Otros
        public decimal Ver_OthersContent { get; set; }

        //Fecha de respaldo
        public DateTime Syncronized { get; set; }
        //Accesibilidad de la base de datos
        public string Accesibility { get; set; }
        //Fecha de última modificación
        public DateTime? TimeStamp { get; set; }
        //Alias de la base de datos
        public string Alias { get; set; }
        //RFC de la empresa
        public string RFC { get; set; }
        //Ruta del archivo fisico en el servidor
        public string CompanyPath { get; set; }        
    }
}
