using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestData
{
    // Tests never touch the user's own saved data.
    [ModuleInitializer]
    internal static void Init()
    {
        UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "security-tests");
    }
}
