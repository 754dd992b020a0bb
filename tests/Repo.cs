using System;
using System.IO;

// The Windows Forms tests share Mono's one UI driver, and the mail tests share one set of servers.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Paths in the checkout and fresh scratch folders for the tests.</summary>
    static class Repo
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Directory.Build.props")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public static string At(params string[] parts)
        {
            return Path.Combine(Root, Path.Combine(parts));
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName + "/";
        }
    }
}
