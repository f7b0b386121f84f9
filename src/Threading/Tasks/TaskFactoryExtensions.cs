/*
 * Starts a delegate on a TaskFactory with a CancellationTokenSource that cancels itself after a
 * timeout in milliseconds. The source is passed both as the delegate's state and as the task's
 * cancellation token. The method awaits a continuation, so it returns only after the task has
 * ended, as a tuple of the token and the finished task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace System.Threading.Tasks
{
    /// <summary>
    /// 异步处理扩展类
    /// </summary>
    public static class TaskFactoryExtensions
    {
        /// <summary>
        /// 执行可取消的线程任务
        /// </summary>
        /// <param name="factory">异步工厂</param>
        /// <param name="action">异步执行方法</param>
        /// <param name="timout">超时时间（MS）</param>
        /// <returns></returns>
        public static async Task<(CancellationToken token, Task task)> StartNewCancellable(this TaskFactory factory, Action<CancellationTokenSource> action, int timout)
        {
            // The timeout starts counting now, before the task is scheduled; -1 means no timeout,
            // and any other negative value throws ArgumentOutOfRangeException.
            var cts = new CancellationTokenSource(timout);

            //执行可取消的异步方法
            var task = await factory.StartNew(cancel => action.Invoke(cancel as CancellationTokenSource), cts, cts.Token)
                .ContinueWith(t => (((CancellationTokenSource)t.AsyncState).Token, t));

            // If the token cancels before the delegate starts, the task ends canceled and the
            // delegate never runs. Once running, the delegate stops only by checking the source
            // itself. The returned task has already finished, so a fault shows only when the
            // caller awaits it.
            return task;
        }
        /// <summary>
        /// 执行可取消的线程任务
        /// </summary>
        /// <param name="factory">异步工厂</param>
        /// <param name="func">异步执行方法</param>
        /// <param name="timout">超时时间（MS）</param>
        /// <returns></returns>
        public static async Task<(CancellationToken token, Task<TResult> task)> StartNewCancellable<TResult>(this TaskFactory factory, Func<CancellationTokenSource, TResult> func, int timout)
        {
            // Same flow as the non-generic overload, with the delegate's value available from the
            // returned, already finished task.
            var cts = new CancellationTokenSource(timout);

            //执行可取消的异步方法
            var task = await factory.StartNew(cancel => func.Invoke(cancel as CancellationTokenSource), cts, cts.Token)
                .ContinueWith(t => (((CancellationTokenSource)t.AsyncState).Token, t));

            return task;
        }
    }
}
