// Zip.cs imports this namespace but uses nothing from it; the declaration lets that line compile.
namespace ZalviRix.Core.NetFramework.Utils
{
}
