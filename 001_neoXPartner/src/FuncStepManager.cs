/*
 * Runs a list of steps one after another, where each step first waits for its listed prerequisite
 * steps to report done and for a minimum time to pass, then calls its attached handler. The
 * handler runs on the caller's thread, or on a new thread when isAsyn is set. The waiting loop
 * keeps the Windows Forms message queue pumped. The isDone flag is the only state steps read from
 * each other, and it turns true only after a handler has run.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace neoXPartner
{
    public class FuncStepManager
    {
        private List<FuncStep> steps = new List<FuncStep>();

        public void AddStep(FuncStep step)
        {
            steps.Add(step);
        }

        public void RunAllStep()
        {
            // Steps start in the order they were added, and each RunStep blocks in its wait loop
            // first, so a synchronous step also delays every step after it.
            foreach (var item in steps)
            {
                item.RunStep();
            }
        }
    }


    public class FuncStep
    {
        public delegate void StepFunc();

        public event StepFunc step;
        public bool isAsyn = false;
        public string message = "";
        private bool isDone = false;
        public int waitTimeMin = 0;

        public List<FuncStep> waitSteps = new List<FuncStep>();

        public FuncStep(string message)
        {
            this.message = message;
        }

        public void RunStep()
        {
            // The flag is cleared before waiting, so a step run again counts as not done until its
            // handler finishes this time.
            isDone = false;
            WaitFlags();

            if (isAsyn)
            {
                // An asynchronous step returns at once and its isDone turns true later on the new
                // thread, which is what later steps listing it in waitSteps poll for.
                new System.Threading.Thread(RunStepThread).Start();
            }
            else
            {
                RunStepThread();
            }
        }

        private void RunStepThread()
        {
            if (step != null)
            {                
                step();
                // The flag is set only when a handler was attached; with no handler it stays
                // false.
                isDone = true;
            }
        }

        public override string ToString()
        {
            return string.Format("Program Start: {0}", message);
        }

        private void WaitFlags()
        {
            // Works on a copy so finished prerequisites can be removed without changing waitSteps
            // itself.
            List<FuncStep> waits = new List<FuncStep>(waitSteps);

            int waitime = 0;
            // Each pass sleeps 200 ms, so the minimum time rounds up to the next multiple of 200.
            // For example, waitTimeMin 500 gives passes at 0, 200 and 400, about 600 ms in total.
            // With no prerequisites and waitTimeMin 0, the loop is skipped.
            while (waits.Count > 0 || waitime < waitTimeMin)
            {
                Application.DoEvents();

                for (int i = waits.Count - 1; i >= 0; i--)
                {
                    if (waits[i].isDone)
                    {
                        waits.RemoveAt(i);
                    }
                }

                Thread.Sleep(200);
                waitime += 200;
            }
        }
    }
}
