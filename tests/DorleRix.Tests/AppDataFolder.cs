using System;
using System.IO;
using FennoLio.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorleRix.Tests
{
    /// <summary>
    /// Points ContentType.ApplicationDataPath at a new temporary folder for each test, which
    /// also holds a photos folder with a subfolder "sub".
    /// </summary>
    public abstract class AppDataFolder : IDisposable
    {
        protected readonly string AppData = Path.Combine(Path.GetTempPath(), "dorlerix-" + Guid.NewGuid().ToString("N"));
        protected readonly string Photos;

        protected AppDataFolder()
        {
            Photos = Path.Combine(AppData, "photos");
            Directory.CreateDirectory(Path.Combine(Photos, "sub"));
            ContentType.ApplicationDataPath = AppData;
        }

        protected static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        public virtual void Dispose()
        {
            Directory.Delete(AppData, true);
        }
    }
}
