using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestData
{
    // The repo's Assets/, found as the player finds it; saved data in a temp folder, never the user's own.
    [ModuleInitializer]
    internal static void Init()
    {
        UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "security-tests");
        for (DirectoryInfo d = new DirectoryInfo(System.AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) { UnityEngine.Application.dataPath = Path.Combine(d.FullName, "Assets"); break; }
    }
}
