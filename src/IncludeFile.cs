/*
 * Describes one entry of a gadget's file tree: a file or folder with its path, name, read-only
 * flag and kind, and its child entries in Contents.
 */
using System.Collections.Generic;

namespace GadgetBuilder
{
	public class IncludeFile
	{
		public enum TypeOfFile {
			HTML,
			TEXT,
			BINARY,
			FOLDER
		};

		public string realtype;

		private string filePath;
		private string fileName;
		private bool readOnly;
		/// <summary>
		/// An entry whose type is never set counts as HTML, the enum's first value.
		/// </summary>
		private TypeOfFile fileType;
		private List<IncludeFile> contents = new List<IncludeFile>();

		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}

		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		public TypeOfFile FileType
		{
			get { return fileType; }
			set { fileType = value; }
		}

		public List<IncludeFile> Contents
		{
			get { return contents; }
		}
	}
}
