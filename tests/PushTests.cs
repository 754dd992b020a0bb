/*
 * Runs a copy of Push.exe under mono with its config pointed at a local URL, checks the first two
 * lines it prints and then kills it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class PushTests
    {
        [Fact]
        public void Push_prints_greeting_and_the_configured_server()
        {
            string run = Repo.NewFolder();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Push.exe"), run + "Push.exe");
            // The server URL is swapped before launch, so the second printed line must echo the
            // swapped value.
            File.WriteAllText(run + "Push.exe.config",
                File.ReadAllText(Repo.At("Push", "App.config")).Replace("http://203.0.113.10:8889", "http://127.0.0.1:18889"));
            var push = Process.Start(new ProcessStartInfo("mono", run + "Push.exe")
                { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                Assert.Equal("Hello Push!", push.StandardOutput.ReadLine().Trim('\uFEFF'));
                Assert.Equal("http://127.0.0.1:18889", push.StandardOutput.ReadLine().Trim('\uFEFF'));
                // The process must still be running after a second; finally kills it either way.
                Assert.False(push.WaitForExit(1000));
            }
            finally
            {
                push.Kill();
            }
        }
    }
}
