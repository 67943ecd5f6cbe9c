using System;
using System.IO;
using MideFen.DataAccess;
using MideFen.DataAccess.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MideFen.Tests
{
    /// <summary>
    /// A fresh stand-in database for each test class: settings read as the program's start does,
    /// then MyContext's tables created in a new file.
    /// </summary>
    public class DatabaseFixture
    {
        static DatabaseFixture()
        {
            // Under Mono the first HttpUtility call that finds no encoder set loads the web
            // configuration, after which ConfigurationManager (and so Configurator.Initialize and
            // the mail settings) reads nothing from App.config. Setting the default one avoids it.
            System.Web.Util.HttpEncoder.Current = System.Web.Util.HttpEncoder.Default;
        }

        public DatabaseFixture()
        {
            Configurator.Initialize();
            var folder = Path.Combine(Path.GetTempPath(), "midefen-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            using (var context = new MyContext()) context.Database.Initialize(true);
        }
    }
}
