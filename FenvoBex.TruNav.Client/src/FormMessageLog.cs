using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
   /// <summary>
   /// Reads a log file and displays the messages in a list view.
   /// </summary>
   public partial class FormMessageLog : Form
   {
      /// <summary>
      /// Kept so that filter changes can restart the reader on the same file.
      /// </summary>
      private string m_logFilePath;
      private Thread thread;

      /// <summary>
      /// Constructor.
      /// </summary>
      public FormMessageLog()
      {
         InitializeComponent();
         // Set the default message filter
         comboBoxMessageTypes.SelectedIndex = 0;
      }

      /// <summary>
      /// Stop viewing messages.
      /// </summary>
      public void StopMonitoringLogFile()
      {
         // Kill thread
         if(null != thread)
         {
            thread.Abort();
         }

         Thread.Sleep(100);   // Allow a little time for the thread to abort
      }

      /// <summary>
      /// Monitor a log file and show messages in a list view.
      /// </summary>
      /// <param name="logFilePath">The full path to the log file to monitor.</param>
      public void MonitorLogFile(string logFilePath)
      {
         m_logFilePath = logFilePath;

         thread = new System.Threading.Thread(ReaderThread);
         thread.Name = "LogReader";
         // As a background thread it does not keep the process alive after the main window exits.
         thread.IsBackground = true;
         thread.Start();
      }

      /// <summary>
      /// Thread for reading the log file.
      /// </summary>
      private void ReaderThread()
      {
         // The path is null until MonitorLogFile runs. Setting SelectedIndex in the constructor
         // fires RepopulateListView and starts a reader before that, and this return ends that
         // reader.
         if(String.IsNullOrEmpty(m_logFilePath)) return;

         // FileAccess.Read and FileShare.ReadWrite means that the 
         // file can be written to while we are concurrently trying to read, and
         // will bypass the sharing violation.
         using(FileStream fs = new FileStream(m_logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
         {
            using(StreamReader sr = new StreamReader(fs))
            {
               ReadFile(sr);
            }
         }
      }

      /// <summary>
      /// Process a log file.
      /// </summary>
      /// <param name="sr">The stream reader to use.</param>
      private void ReadFile(StreamReader sr)
      {
         // Exits only through an exception, such as the abort from StopMonitoringLogFile.
         while(true) // Loop forever
         {
            // The whole batch read since the last wait goes between BeginUpdate and EndUpdate, so
            // the list redraws once per batch, not once per item.
            BeginListViewUpdate();

            try
            {
               while(!sr.EndOfStream)
               {
                  ProcessLine(sr);
               }
            }
            finally
            {
               if(!this.IsDisposed) EndListViewUpdate();
            }

            ShowResultCount();

            // Polls every 500 ms for the file to grow. EndOfStream rechecks the underlying stream
            // once the buffer is drained.
            while(sr.EndOfStream)
            {
               Thread.Sleep(500);
            }
         }
      }

      //==============================================================
      #region ListView and status bar updates.

      delegate void UniversalHandler();

      private void BeginListViewUpdate()
      {
         // This runs on the reader thread. Invoke marshals the call to the UI thread and blocks
         // until it completes.
         this.Invoke(new UniversalHandler(listViewMessages.BeginUpdate));
      }

      private void EndListViewUpdate()
      {
         // This also runs when a filter change aborts the reader. BeginInvoke does not wait, so
         // the UI thread that aborts the reader is never blocked on it.
         this.BeginInvoke(new UniversalHandler(listViewMessages.EndUpdate));
      }

      private void ShowResultCount()
      {
         this.Invoke(new UniversalHandler(DoShowResultCount));
      }

      private void DoShowResultCount()
      {
         labelStatusBar.Text = String.Format("Messages: {0}", listViewMessages.Items.Count);
         columnHeaderMessage.Width = -2;  // Resize the Message column to fit its contents
      }

      #endregion

      /// <summary>
      /// Process a line in the log file.
      /// </summary>
      /// <param name="sr">The stream reader to use.</param>
      private void ProcessLine(StreamReader sr)
      {
         string strLine = sr.ReadLine();

         // 05/01/2012 15:12:06.002 TruVisionNavigator ERROR - list index not in range, instance of TruNavClient.DownLink, method call CameraProperties.get_Len
         string[] parts = strLine.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
         // At least date, time, source, type and one message word are needed.
         if(null == parts || parts.Length < 5) return;   // Skip lines that don't look like our log messages

         string timestamp = parts[0] + " " + parts[1];
         string source = parts[2];      // TruVisionNavigator or TruNavService
         string logType = parts[3];     // "ERROR - " and extra stuff
         // IndexOf finds the first occurrence of the type token in the raw line, and the message
         // is everything after it. For "D T TruNavService Error: disk full", parts[3] is "Error:",
         // so message becomes " disk full" with its leading space kept.
         int index = strLine.IndexOf(logType);
         index += logType.Length;
         string message = strLine.Substring(index);    // Get the rest of the message
         // Stripping the colon turns "Error:" into "Error", the exact, case-sensitive form that
         // GetStackTrace and IsTypeAllowed compare against.
         logType = logType.Trim(":".ToCharArray());    // ":" only

         // Get the stack trace, if present
         string strStackTrace = GetStackTrace(logType, sr);

         // Add message to list

         AddItemToListView(timestamp, source, logType, message, strStackTrace);
      }

      /// <summary>
      /// Get the exception stack trace.
      /// </summary>
      /// <param name="logType">The type of log line.</param>
      /// <param name="sr">The stream reader to use.</param>
      /// <returns></returns>
      private string GetStackTrace(string logType, StreamReader sr)
      {
         StringBuilder stringBuilder = new StringBuilder();

         // Non-errors get a null Tag. An error with no trace lines gets an empty string. The
         // double-click handler ignores both.
         if(logType != "Error" && logType != "ERROR") return null; // Errors only have stack traces

         while(!sr.EndOfStream)
         {
            // Peek does not consume, so the "*" line stays in the stream for ProcessLine. The
            // trace also ends at the end of the stream, so a trace still being written is cut at
            // what has been read.
            if((sr.Peek() == '*'))     // Asterisk denotes end of stack trace "**** Recovering..."
            {
               break;
            }

            stringBuilder.AppendLine(sr.ReadLine()); // Stack trace
         }

         return stringBuilder.ToString();
      }

      /// <summary>
      /// Add a message to the list view.
      /// </summary>
      /// <param name="timestamp">The timestamp of the log entry.</param>
      /// <param name="source">The source of the log entry.</param>
      /// <param name="logType">The type of log entry.</param>
      /// <param name="message">The log entry message.</param>
      /// <param name="stackTrace">Any exception stack trace.</param>
      private void AddItemToListView(string timestamp, string source, string logType, string message, string stackTrace)
      {
         // Invoke on a disposed form throws.
         if(this.IsDisposed) return;   // Handle in-flight messages when dialog is closed

         this.Invoke(new ItemHandler(DoAddItemToListView), new object[] { timestamp, source, logType, message, stackTrace });
      }

      delegate void ItemHandler(string timestamp, string source, string logType, string message, string stackTrace);

      /// <summary>
      /// Add a message to the list view.
      /// </summary>
      /// <param name="timestamp">The timestamp of the log entry.</param>
      /// <param name="source">The source of the log entry.</param>
      /// <param name="logType">The type of log entry.</param>
      /// <param name="message">The log entry message.</param>
      /// <param name="stackTrace">Any exception stack trace.</param>
      private void DoAddItemToListView(string timestamp, string source, string logType, string message, string stackTrace)
      {
         // Only add if its in our filtered list
         if(!IsSourceEnabled(source)) return;
         if(!IsTypeAllowed(logType)) return;

         ListViewItem item = new ListViewItem(timestamp);
         item.SubItems.Add(source);
         item.SubItems.Add(logType);
         item.SubItems.Add(message);
         item.Tag = stackTrace;
         // Add to the top of the list to prevent scrolling to get to the list truncation markers
         // Prepend the new guys to the top of the list
         listViewMessages.Items.Insert(0, item);
      }

      /// <summary>
      /// Filters which messages are displayed.
      /// </summary>
      private MessageFilter MessageFilter
      {
         // The combo's item order (Errors, Errors & warnings, All) must match the MessageFilter
         // values, because IsTypeAllowed compares them with >= and ==.
         get {  return (MessageFilter) comboBoxMessageTypes.SelectedIndex;  }
      }

      /// <summary>
      /// Check if we should show the message type.
      /// </summary>
      /// <param name="logType">The type of log message.</param>
      /// <returns>True if it is ok to show this log message, false otherwise.</returns>
      private bool IsTypeAllowed(string logType)
      {
         switch(logType)
         {
            case "ERROR":
            case "Error":   return true;  // Always show errors
            // Shown for the filter at ErrorsAndWarnings or above, that is combo index 1 or 2.
            case "Warning": return this.MessageFilter >= MessageFilter.ErrorsAndWarnings ? true : false; ;
            case "Info":    return this.MessageFilter == MessageFilter.All ? true : false; ;
            // Any other type is hidden.
            default: return false;
         }
      }

      /// <summary>
      /// Check if we should show the message source.
      /// </summary>
      /// <param name="source">The log message source.</param>
      /// <returns>True if it is ok to show this log message source, false otherwise.</returns>
      private bool IsSourceEnabled(string source)
      {
         switch(source)
         {
            case "TruVisionNavigator":   return checkBoxClient.Checked;
            case "TruNavService":        return checkBoxServer.Checked;
            // Lines from any other source are never listed.
            default: return false;
         }
      }

      /// <summary>
      /// Fires when a source checkbox is checked or unchecked.
      /// Repopulate list with messages.
      /// </summary>
      private void CheckboxesMessagesToShow_CheckChanged(object sender, EventArgs e)
      {
         RepopulateListView();
      }

      /// <summary>
      /// Fires when a message type is chosen.
      /// Repopulate list with messages.
      /// </summary>
      private void comboBoxMessageTypes_SelectedIndexChanged(object sender, EventArgs e)
      {
         RepopulateListView();
      }

      private void RepopulateListView()
      {
         // Stop old thread, clear list, start new thread
         StopMonitoringLogFile();

         listViewMessages.Items.Clear();
         labelStatusBar.Text = "Messages: 0";

         // The new reader starts at the beginning of the file, so the changed filters apply to the
         // whole history.
         MonitorLogFile(m_logFilePath);
      }

      //======================================================
      private void FormMessageLog_FormClosing(object sender, FormClosingEventArgs e)
      {
         // Kill thread when dialog closes
         StopMonitoringLogFile();
      }

      private void FormMessageLog_Resize(object sender, EventArgs e)
      {
         columnHeaderMessage.Width = -2;  // Resize the Message column to fit its contents
      }

      private void listViewMessages_DoubleClick(object sender, EventArgs e)
      {
         if(listViewMessages.SelectedItems.Count == 0) return;

         ListViewItem item = listViewMessages.SelectedItems[0];
         if(item.Tag == null) return;

         string stackTrace = item.Tag as string;
         if(String.IsNullOrEmpty(stackTrace)) return;

         MessageBox.Show(stackTrace, "Exception Info");
      }
   }
}
