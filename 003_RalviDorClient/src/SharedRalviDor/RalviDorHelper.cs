/*
 * Runs an action on a new foreground thread and returns at once, without waiting for the action to
 * finish.
 */
using System;
using System.Threading;

namespace SharedRalviDor
{
    public class RalviDorHelper
    {
        public static void callFunctionFromThread(Action action)
        {
            ThreadStart method = new ThreadStart(action);
            Thread thread = new Thread(method);
            thread.Start();
        }
    }
}
