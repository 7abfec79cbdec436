/*
 * A file's change state: New (0), Modified (1) or Deleted (2).
 */
namespace ZalviRix.Core.Enumerations
{
    public enum DiferentialFileStatus
    {
        New,
        Modified,
        Deleted
    }
}
