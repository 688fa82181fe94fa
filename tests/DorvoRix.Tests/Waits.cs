using System;
using System.Linq;
using System.Threading;
using DorvoRix.Tests.FrameworkServices;
using Xunit;

namespace DorvoRix.Tests
{
    /// <summary>
    /// Waiting on what an app does on its own threads.
    /// </summary>
    public static class Waits
    {
        /// <summary>
        /// Waits until done holds; fails with what and with any alert that no answer met on the way.
        /// A list the app is still filling from its own thread reads as not settled yet.
        /// </summary>
        public static void Eventually(Func<bool> done, string what, int seconds = 10)
        {
            for (int i = 0; i < seconds * 20 && !Settled(done); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(Settled(done), TestPlatform.Unanswered.IsEmpty ? what : $"{what} (alerts: {string.Join(" | ", TestPlatform.Unanswered.ToArray())})");
        }

        private static bool Settled(Func<bool> done)
        {
            try
            {
                return done();
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}
