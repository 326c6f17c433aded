/*
 * Samples total processor time once a second on a background thread and publishes the integer
 * average of the last ten samples through CpuLoad. Start creates the performance counter; if that
 * fails it logs and returns without starting a thread, so CpuLoad stays 0. Stop sets a flag that
 * the loop checks between samples, then joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using FenvoBex.TruNav.Common;


namespace FenvoBex.TruNav.Client
{
    public class CpuMonitor
    {
        /// <summary>
        /// A sliding window that never holds more than ten samples, oldest first.
        /// </summary>
        List<int> _cpuPerformanceSamples = new List<int>();

        public int CpuLoad { get { return _cpuLoad; } }

        Thread _backgroundThread;
        bool _stopRequested;
        PerformanceCounter _performanceCounterCpu;
        private int _cpuLoad;


        public void Start()
        {
            try
            {
                // This is the "_Total" instance, covering all processors of the local machine.
                _performanceCounterCpu = new PerformanceCounter("Processor", "% Processor Time", "_Total", System.Environment.MachineName);
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogError("Couldn't create CPU Performance Counter", e);
                return;
            }
                
            _stopRequested = false;
            _backgroundThread = new Thread(this.MonitorCpuPerformance);
            _backgroundThread.IsBackground = true;
            _backgroundThread.Name = "CPU Cop";
            _backgroundThread.Start();
        }

        public void Stop()
        {
            _stopRequested = true;
            if (_backgroundThread != null)
            {
                // Join blocks until the loop next checks the flag, which takes up to about one
                // sleep period. If Start never created the thread, Stop returns at once.
                _backgroundThread.Join();
            }
        }

        public void MonitorCpuPerformance()
        {
            try
            {
                while (!_stopRequested)
                {
                    // Any exception while sampling is logged and ends the loop, so CpuLoad keeps
                    // its last value.
                    DoMonitorCpuPerformance();
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("CPU Cop error.", ex);
            }
        }

        // Keeps a running average of the CPU utilization over the most recent samples
        private void DoMonitorCpuPerformance()
        {
            // Update the CPU sample set...
            int cpuPercent = (int)_performanceCounterCpu.NextValue();
            // Once ten samples are held, the oldest is dropped before the new one is added. For
            // example, samples of 10, 20 and so on up to 100 give an average of 55. Integer
            // division truncates, so a total of 105 over 10 samples gives 10.
            if (_cpuPerformanceSamples.Count == 10)
            {
                _cpuPerformanceSamples.RemoveAt(0);
            }
            _cpuPerformanceSamples.Add(cpuPercent);

            // Calculate the average CPU utilization
            int runningTotal = 0;
            for (int i = 0; i < _cpuPerformanceSamples.Count; i++)
            {
                runningTotal += _cpuPerformanceSamples[i];
            }

            // Return out if there aren't any samples...
            if (_cpuPerformanceSamples.Count == 0 )
            {
                return;
            }
            // Update the CPU load publically...
            _cpuLoad = runningTotal/_cpuPerformanceSamples.Count;
            
        }
    }
}
