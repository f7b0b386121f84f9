/*
 * Checks that StartNewCancellable completes once the inner task finishes or once the timeout
 * cancels its token, with faults reported on the inner task. Also checks that
 * SetEnvironmentVariableInProcess appends a folder to PATH only once.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
    public class TaskAndEnvironmentTests
    {
        [Fact]
        public async Task CancellableTasksEndOnTheirResultOrTimeout()
        {
            var (_, result) = await Task.Factory.StartNewCancellable(source => 42, 5000);
            // This action blocks until its token is cancelled, so only the 200 ms timeout ends it,
            // and it then returns without faulting.
            var (token, waited) = await Task.Factory.StartNewCancellable(source => { source.Token.WaitHandle.WaitOne(); }, 200);

            Assert.Equal(42, await result);
            Assert.True(token.IsCancellationRequested);
            Assert.False(waited.IsFaulted);
        }

        [Fact]
        public async Task AThrowingActionIsReportedInTheTaskStatus()
        {
            // Awaiting the outer task does not rethrow; the exception stays on the inner task.
            var (_, task) = await Task.Factory.StartNewCancellable(source => { throw new InvalidOperationException(); }, 5000);

            Assert.Equal(TaskStatus.Faulted, task.Status);
            Assert.IsType<InvalidOperationException>(task.Exception.InnerException);
        }

        [Fact]
        public void AFolderIsAppendedToPathOnce()
        {
            var original = Environment.GetEnvironmentVariable("PATH");
            var folder = "/opt/Proofs-Test-Folder";
            try
            {
                EnvironmentHelper.SetEnvironmentVariableInProcess(folder);
                var once = Environment.GetEnvironmentVariable("PATH");
                // A lower-case variant counts as already present, so PATH stays as the first call
                // left it, ending in ";" + folder + ";".
                EnvironmentHelper.SetEnvironmentVariableInProcess(folder.ToLower());

                Assert.EndsWith(";" + folder + ";", once);
                Assert.Equal(once, Environment.GetEnvironmentVariable("PATH"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", original);
            }
        }
    }
}
