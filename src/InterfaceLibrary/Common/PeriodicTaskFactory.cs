using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace roaster_core.InterfaceLibrary.Common
{
    /// <summary>
    /// Periodic Task Factory
    /// </summary>
    public static class PeriodicTaskFactory
    {
        /// <summary>
        /// Starts the periodic task. 
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="intervalInMilliseconds">The interval in milliseconds - Use -1 for one execution after initial delay.</param>
        /// <param name="delayInMilliseconds">The delay in milliseconds before first execution</param>
        /// <param name="duration">The duration in milliseconds before task times out (stops repeating) - Use -1 to repeat indefinitely.</param>
        /// <param name="maxIterations">The max iterations - Use -1 to repeat indefinitely.</param>
        /// <param name="synchronous">if set to <c>true</c> [synchronous].</param>
        /// <param name="cancelToken">The cancel token.</param>
        /// <param name="periodicTaskCreationOptions">The creation options for each periodic task.</param>
        /// <returns>
        /// instance of Task (use await or .Wait() to block until completion)
        /// </returns>
        public static Task Start(Action action, int intervalInMilliseconds = Timeout.Infinite, int delayInMilliseconds = 0, int duration = Timeout.Infinite, int maxIterations = -1, bool synchronous = false, CancellationToken cancelToken = new CancellationToken(), TaskCreationOptions periodicTaskCreationOptions = TaskCreationOptions.None)
        {
            // The stopwatch adds up only the time spent waiting on synchronous runs and between
            // intervals, and it is checked against duration.
            var stopWatch = new Stopwatch();

            Action wrapperAction = () =>
            {
                CheckIfCancelled(cancelToken);
                action();
            };

            Action mainAction = () =>
            {
                MainPeriodicTaskAction(intervalInMilliseconds, delayInMilliseconds, duration, maxIterations, cancelToken, stopWatch, synchronous, wrapperAction, periodicTaskCreationOptions);
            };

            // LongRunning gives the scheduling loop its own thread, because it blocks with Sleep
            // and Wait.
            return Task.Factory.StartNew(mainAction, cancelToken, TaskCreationOptions.LongRunning, TaskScheduler.Current);
        }
        /// <summary>
        /// Main periodic task action
        /// </summary>
        /// <param name="intervalInMilliseconds"></param>
        /// <param name="delayInMilliseconds"></param>
        /// <param name="duration"></param>
        /// <param name="maxIterations"></param>
        /// <param name="cancelToken"></param>
        /// <param name="stopWatch"></param>
        /// <param name="synchronous"></param>
        /// <param name="wrapperAction"></param>
        /// <param name="periodicTaskCreationOptions"></param>
        private static void MainPeriodicTaskAction(int intervalInMilliseconds, int delayInMilliseconds, int duration, int maxIterations, CancellationToken cancelToken, Stopwatch stopWatch, bool synchronous, Action wrapperAction, TaskCreationOptions periodicTaskCreationOptions)
        {
            // Each iteration is attached to the outer task, so waiting on the returned Task also
            // waits for runs that are still in progress.
            var innerTaskCreationOptions = TaskCreationOptions.AttachedToParent | periodicTaskCreationOptions;

            CheckIfCancelled(cancelToken);

            if (delayInMilliseconds > 0)
                Thread.Sleep(delayInMilliseconds);

            // Zero iterations means the initial delay still happens but the action never runs.
            if (maxIterations == 0)
                return;
            var iteration = 0;

            using (var timer = new ManualResetEventSlim(false))
            {
                while (true)
                {
                    CheckIfCancelled(cancelToken);
                    var task = Task.Factory.StartNew(wrapperAction, cancelToken, innerTaskCreationOptions, TaskScheduler.Current);

                    if (synchronous)
                    {
                        stopWatch.Start();

                        //this can possibly throw an exception if the caller doesn't handle faults
                        try
                        {
                            // Faults from the action are swallowed so that one failed run does not
                            // stop the loop. A cancellation while waiting still ends the loop when
                            // the next check runs.
                            task.Wait(cancelToken);
                        }
                        catch { } //don't throw

                        stopWatch.Stop();
                    }


                    // An infinite interval means exactly one run.
                    if (intervalInMilliseconds == Timeout.Infinite)
                        break;

                    iteration++;

                    if (maxIterations > 0 && iteration >= maxIterations)
                        break;

                    try
                    {
                        stopWatch.Start();
                        // This event is never set, so the wait works as a sleep that can be
                        // cancelled.
                        timer.Wait(intervalInMilliseconds, cancelToken);
                        stopWatch.Stop();
                    }
                    finally
                    {
                        timer.Reset();
                    }

                    CheckIfCancelled(cancelToken);

                    // Example: with a 1000 ms interval and a 3500 ms duration, the loop stops
                    // after the fourth wait, when 4000 ms have elapsed.
                    if (duration > 0 && stopWatch.ElapsedMilliseconds >= duration)
                        break;
                }
            }
        }
        /// <summary>
        /// Check if cancellation has been requested
        /// </summary>
        /// <param name="cancellationToken"></param>
        private static void CheckIfCancelled(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
        }
    }
}
