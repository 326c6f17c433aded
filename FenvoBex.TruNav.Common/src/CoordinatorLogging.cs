namespace FenvoBex.TruNav.Common
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	
	/// <summary>
	/// Static logger that appends to one dated text file. Every public write takes the lock on the
	/// type and reopens the file, so no handle stays open between calls.
	/// </summary>
	public static class CoordinatorLogging
	{
		private static string _caller;
		private static bool _isInitialized = false;
		private static LogLevel _logLevel;
		private static string _logFilepath;
		private static string _folder = null;

		public static string LogFilePath { get { return _logFilepath; } }

		private static string Header
		{
			get
			{
				return string.Format(
					"{0} {1,-22} ",
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
					_caller);
			}
		}

		public static void Initialize(LogLevel logLevel, string logFolder)
		{
			try
			{
				DoInitialize(logLevel, logFolder);
			}
			catch (Exception ex)
			{
				// Initialize never throws. A failure goes through LogError, which swallows its own
				// errors.
				LogError(new Exception("Error while initializing CoordinatorLogging. " + ex.Message, ex));
			}
		}

		public static string BaseFolder
		{
			get
			{
				// Built once and cached. The backslash separators assume a Windows path layout.
				if (_folder == null)
				{
					_folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

					_folder = string.Format(@"{0}\{1}\{2}", _folder, "Lorreria", "TruVision Navigator");
				}

				return _folder;
			}
		}

		private static void DoInitialize(LogLevel logLevel, string logFolder)
		{
			// Only the first successful call applies its level and folder. Later calls are
			// ignored.
			if (IsAlreadyInitialized)
			{
				return;
			}

			_caller = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
			_logLevel = logLevel;

			// The name is fixed at initialization, so a process still running after midnight keeps
			// writing to the earlier day's file.
			var filename = string.Format("Log {0:yyyy-MM-dd}.txt", DateTime.Today);

			// A rooted folder is used as given and is not created. A relative one is placed under
			// BaseFolder and created if it does not exist.
			if (!Path.IsPathRooted(logFolder))
			{
				// The following will place the log file in directory argument of folder...

				logFolder = Path.Combine(BaseFolder, logFolder);

				if (!Directory.Exists(logFolder))
				{
					Directory.CreateDirectory(logFolder);
				}
			}

			_logFilepath = Path.Combine(logFolder, filename);

			// FileShare.ReadWrite lets other readers and writers keep the file open while this
			// process appends.
			using (var writer = new StreamWriter(new FileStream(_logFilepath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
			{
				writer.WriteLine(string.Empty);
				writer.WriteLine("---------------------------------------------------------------------");
				string logBeganMessage = string.Format("{0} Info: Logging started with level set to [{1}]", Header, logLevel);
				writer.WriteLine(logBeganMessage);
			}

			DeleteOldLogFiles();

			// Set last, so an exception above leaves the logger uninitialized and the next
			// Initialize retries.
			_isInitialized = true;
		}

		private static bool IsAlreadyInitialized { get { return _isInitialized; } }

		private static void DeleteOldLogFiles()
		{
			var filepaths = Directory.GetFiles(Path.GetDirectoryName((_logFilepath)), "Log*.txt");

			foreach (var filepath in filepaths)
			{
				if (!IsFileRecent(filepath))
				{
					File.Delete(filepath);
				}
			}
		}

		private static bool IsFileRecent(string filepath)
		{
			FileInfo info = new FileInfo(filepath);

			// Age comes from the file's creation time, not from the date in its name. Files
			// created more than 7 days ago are deleted.
			DateTime cutoffDate = DateTime.Now.Subtract(TimeSpan.FromDays(7));

			return info.CreationTime > cutoffDate;
		}

		// All of the methods are called here have to be static, otherwise we may get an infinite loop...
		// LogError calls LogWarning or LogInfo... which calls LogError... etc.
		// Also, none of the logging methods should call coordinator data store methods to avoid nesting...

		public static void LogError(string message, Exception ex)
		{
			LogError(new Exception(message, ex));
		}

		public static void LogError(Exception ex)
		{
			// This lock is to prevent clashes with other static CoordinatorLogging methods
			// that are called from background threads such as MediaServer receiving notifications,
			// since we don't want to log warnings or info message while loggin an error
			// Two threads trying to use the logging file at the same time can also cause errors
			// so this lock is needed.
			lock (typeof(CoordinatorLogging))
			{
				try
				{
					DoLogError(ex);
				}
				catch (Exception)
				{
					// We prefer not to do anything here since we are in the middle of logging an error...
				}
			}
		}

		private static void DoLogError(Exception ex)
		{
			// A message is written only when the configured level is at or above the message's
			// level.
			if (_logLevel < LogLevel.Error)
			{
				return;
			}

			using (var writer = new StreamWriter(new FileStream(_logFilepath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
			{
				writer.WriteLine();
				writer.WriteLine();
				writer.WriteLine("*******************************************************************");

				var errorMessage = string.Format("{0} Error: {1}", Header, ex.Message);
				writer.WriteLine(RemoveVendorInformation(errorMessage));
				// StackTrace is null for exceptions that were never thrown, such as the wrapper
				// built in LogError(string, Exception).
				if (ex.StackTrace != null) writer.WriteLine(RemoveVendorInformation(ex.StackTrace));

				// Careful if the exception has nested exceptions thrown inside other exceptions
				// and the stack trace seems wrong... It seems this was an issue that we encountered in 7.0, but
				// not anymore...

				while (ex.InnerException != null)
				{
					ex = ex.InnerException;

					writer.WriteLine("Inner Exception:");
					writer.WriteLine("----------------");

					writer.WriteLine(RemoveVendorInformation(ex.Message));
					if (ex.StackTrace != null) writer.WriteLine(RemoveVendorInformation(ex.StackTrace));
				}

				writer.WriteLine("*******************************************************************");
			}
		}

		public static void LogWarning(string text)
		{
			// This lock is to prevent clashes with other static CoordinatorLogging methods
			// that are called from background threads such as MediaServer receiving notifications,
			// since we don't want to log info message while loggin a warning
			// Two threads trying to use the logging file at the same time can also cause errors
			// so this lock is needed.
			lock (typeof(CoordinatorLogging))
			{
				try
				{
					DoLogWarning(RemoveVendorInformation(text));
				}
				catch (Exception ex)
				{
					// Monitor locks are reentrant, so LogError can take the same lock on this
					// thread without blocking.
					LogError(string.Format("Couldn't write warning message [{0}]", text), ex);
				}
			}
		}

		/// <summary>
		/// Called directly, this skips both the lock and the vendor-name replacement.
		/// </summary>
		public static void DoLogWarning(string text)
		{
			if (_logLevel < LogLevel.Warning)
			{
				return;
			}

			var finalText = String.Format("{0} Warning: {1}", Header, text);

			using (var writer = new StreamWriter(new FileStream(_logFilepath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
			{
				writer.WriteLine(finalText);
			}
		}

		public static void LogInfo(string text)
		{
			lock (typeof(CoordinatorLogging))
			{
				try
				{
					DoLogInfo(RemoveVendorInformation(text));
				}
				catch (Exception ex)
				{
					LogError(string.Format("Couldn't write info message [{0}]", text), ex);
				}
			}
		}

		public static void DoLogInfo(string text)
		{
			if (_logLevel < LogLevel.Info)
			{
				return;
			}

			var finalText = String.Format("{0} Info: {1}", Header, text);

			using (var writer = new StreamWriter(new FileStream(_logFilepath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)))
			{
				writer.WriteLine(finalText);
			}
		}

		public static string RemoveVendorInformation(string message)
		{
			// Make sure we don't have any trace of specific vendors in our logs
			return
				message
					.Replace("Hikvision", "TruVision")
					.Replace("HikVision", "TruVision")
					.Replace("DynaColor", "Tvr30Family")
					.Replace("EverFocus", "Tvr20")
					.Replace("Vendors", "Devices");
		}
	}
}
