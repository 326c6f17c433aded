using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FenvoBex.TruNav.Client
{
	/// <summary>
	/// Base of the address book importers: reads the file line by line and keeps the folders and
	/// devices found, each with the error message of its line (empty when it imported cleanly).
	/// </summary>
	public class AddressBookImport : AddressBook
	{
		#region Fields

		private List<AddressBookDeviceInfo> _devicesImported = new List<AddressBookDeviceInfo>();
		private List<AddressBookDeviceFolderInfo> _foldersImported = new List<AddressBookDeviceFolderInfo>();

		#endregion Fields

		#region Properties

		/// Lines that were neither a folder nor a device, and device lines that could not be read.
		public int ErrorCount { get; protected set; }

		public List<AddressBookDeviceInfo> DevicesImported
		{
			get { return _devicesImported; }
		}

		public List<AddressBookDeviceFolderInfo> FoldersImported
		{
			get { return _foldersImported; }
		}

		public int DevicesImportedSuccessfully
		{
			get { return _devicesImported.FindAll(d => string.IsNullOrEmpty(d.ErrorMessage)).Count; }
		}

		public int DevicesImportedWithErrors
		{
			get { return _devicesImported.Count - DevicesImportedSuccessfully; }
		}

		public int FoldersImportedWithErrors
		{
			get { return _foldersImported.FindAll(f => !string.IsNullOrEmpty(f.ErrorMessage)).Count; }
		}

		/// Devices and folders that carry an error message.
		public virtual int ImportErrors
		{
			get { return DevicesImportedWithErrors + FoldersImportedWithErrors; }
		}

		#endregion Properties

		#region Constructors

		public AddressBookImport(string filePath)
			: base(filePath)
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Reads every line of the file; line numbers start at 1.
		/// </summary>
		public virtual void ImportFromFile()
		{
			using (StreamReader sr = new StreamReader(FilePath))
			{
				int lineNumber = 0;
				while (!sr.EndOfStream)
				{
					ImportLine(sr, ++lineNumber);
				}
			}
		}

		protected virtual void ImportLine(StreamReader sr, int lineNumber)
		{
			sr.ReadLine();
		}

		protected virtual void ImportFolder(string line, int lineNumber)
		{
		}

		protected virtual void ImportDevice(string line, int lineNumber)
		{
		}

		/// <summary>
		/// The word at the index, trimmed of blanks and quotes; empty past the end of the line.
		/// </summary>
		protected string GetWord(string[] words, int index)
		{
			return index < words.Length ? words[index].Trim().Trim('"') : string.Empty;
		}

		/// <summary>
		/// Splits a line at its commas, except those inside a field that starts with a quote; that
		/// field loses its quotes, and a doubled quote in it stands for one. A line without quotes
		/// splits at every comma.
		/// </summary>
		protected string[] SplitLine(string line)
		{
			List<string> words = new List<string>();
			StringBuilder word = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
				{
					word.Append('"');
					i++;
				}
				else if (c == '"' && (quoted || word.Length == 0))
				{
					quoted = !quoted;
				}
				else if (c == ',' && !quoted)
				{
					words.Add(word.ToString());
					word.Length = 0;
				}
				else
				{
					word.Append(c);
				}
			}
			words.Add(word.ToString());
			return words.ToArray();
		}

		#endregion Methods
	}
}
