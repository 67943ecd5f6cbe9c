using System;
namespace MideFen.Tests
{
    public static class TaskScratch
    {
        static bool on;
        public static void Trace()
        {
            if (on) return; on = true;
            var app = new log4net.Appender.FileAppender { File = "/tmp/issue6-trace.txt", AppendToFile = true, Layout = new log4net.Layout.PatternLayout("%message%newline%exception----%newline") };
            app.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(app);
        }
    }
}
