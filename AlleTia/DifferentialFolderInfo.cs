/*
 * Links a directory path to its folder id and its parent folder id.
 */
namespace AlleTia
{
    public class DifferentialFolderInfo
    {

        #region Propiedades

        public string DirectoryPath { get; set; }

        public string FolderId { get; set; }

        public string ParentFoldeId { get; set; }


        #endregion Propiedades



    }
}
