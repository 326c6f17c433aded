/*
 * Runs an executable with no window and captured output, passing each standard-output line to a
 * caller-supplied handler as it arrives. Standard error is collected whole on a second thread.
 * Only when the process exits with a non-zero code is that text handed to the error handler and
 * then raised as an exception; on success it is discarded.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace CustomActionLibrary
{
    public class Shell
    {
        /// <summary>
        /// These are plain delegate fields rather than events, so callers assign or combine them
        /// directly; either may be left null.
        /// </summary>
        public StringHandler StandardOutputLineGenerated;
        public StringHandler StandardErrorGenerated;

        public delegate void StringHandler(string text);

        
        public void Launch(string workingDirectory, string filename, string arguments)
        {
            // Path.Combine returns filename unchanged when it is already absolute, so
            // workingDirectory is then not used to locate the executable.
            var execute = Path.Combine(workingDirectory, filename);
            var info = new ProcessStartInfo(execute);
            info.Arguments = arguments;
            // Redirecting the streams requires UseShellExecute to be false.
            info.UseShellExecute = false;
            info.WorkingDirectory = workingDirectory;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            
            var process = Process.Start(info);

            string errorText = null;
            var errorThread = new Thread(() => errorText = process.StandardError.ReadToEnd());
            errorThread.Start();

            string outputLine;
            // Standard error is read on a separate thread while standard output is read here, so
            // neither pipe can fill up and block the child.
            while ((outputLine = process.StandardOutput.ReadLine()) != null)
            {
                FireStandardOutputLineGenerated(outputLine);
            }
           
            // Joining before errorText is read guarantees the thread has finished assigning it.
            errorThread.Join();

            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                FireStandardErrorGenerated(errorText);
                throw new Exception(string.Format(CoordinatorText.GetText(TextId.Shell_ErrorRunProcess), errorText));
            }
        }

        void FireStandardOutputLineGenerated(string text)
        {
            if (StandardOutputLineGenerated == null) return;
            StandardOutputLineGenerated(text);
        }

        void FireStandardErrorGenerated(string text)
        {
            if (StandardErrorGenerated == null) return;
            StandardErrorGenerated(text);
        }
    }
}
