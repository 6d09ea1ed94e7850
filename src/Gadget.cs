/*
 * Holds a gadget's descriptive details, two string-keyed integer tables for width and height, and
 * the IncludeFile tree of its files, which starts at RootDirectory and is null until that is set.
 */
using System.Collections.Generic;

namespace GadgetBuilder
{
	public class Gadget
	{
		private string name;
		private string version;
		private string website;
		private string author;
		/// <summary>
		/// Width and Height only expose these tables, so callers fill them in place; each Gadget
		/// gets its own pair.
		/// </summary>
		private Dictionary<string,int> width = new Dictionary<string,int>();
		private Dictionary<string,int> height = new Dictionary<string,int>();
		private IncludeFile rootDirectory;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Version
		{
			get { return version; }
			set { version = value; }
		}

		public string Website
		{
			get { return website; }
			set { website = value; }
		}

		public string Author
		{
			get { return author; }
			set { author = value; }
		}

		public Dictionary<string,int> Width
		{
			get { return width; }
		}

		public Dictionary<string,int> Height
		{
			get { return height; }
		}

		public IncludeFile RootDirectory
		{
			get { return rootDirectory; }
			set { rootDirectory = value; }
		}
	}
}
