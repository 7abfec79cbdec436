using System;
using System.IO;
using Xunit;

// The product's logs and settings are files shared by every test: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlleTia.Tests
{
    /// <summary>Paths of the checkout the tests run from.</summary>
    public static class TestEnv
    {
        public static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "AlleTia.csproj")))
                    dir = dir.Parent;
                return dir?.FullName ?? throw new InvalidOperationException("checkout not found");
            }
        }
    }
}
