/*
 * Keeps a file path given at construction and exposes it read-only; nothing is loaded from or
 * written to that path here.
 */
using System.Xml.Serialization;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
	public class AddressBook
	{
		#region Fields

		private string _filePath = string.Empty;

		#endregion Fields

		#region Properties

		public string FilePath
		{
			get { return _filePath; }
		}

		#endregion Properties

		#region Constructors

		public AddressBook(string filePath)
		{
			_filePath = filePath;
		}

		#endregion Constructors
	}
}
