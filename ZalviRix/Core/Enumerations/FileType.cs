/*
 * Only two values exist: Folder equals Directory (0) and Archive equals File (1).
 */
namespace ZalviRix.Core.Enumerations
{
    public enum FileType
    {
        Directory,
        File,
        Folder = Directory,
        Archive = File
    }
}
