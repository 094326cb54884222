// Stands in for the tar-cs library (tar_cs.TarReader): reads a tar archive entry by entry,
// handing on to System.Formats.Tar from the runtime.
using System.IO;

namespace tar_cs
{
	public enum EntryType
	{
		File,
		Directory
	}

	public class TarHeader
	{
		public string FileName { get; internal set; }

		public EntryType EntryType { get; internal set; }
	}

	public class TarReader
	{
		private readonly System.Formats.Tar.TarReader m_Reader;
		private System.Formats.Tar.TarEntry m_Entry;

		public TarReader(Stream tarredData)
		{
			m_Reader = new System.Formats.Tar.TarReader(tarredData);
		}

		public TarHeader FileInfo { get; private set; }

		// Moves to the next entry; the entry's data must be read (Read) before moving on.
		public bool MoveNext(bool skipData)
		{
			m_Entry = m_Reader.GetNextEntry(false);
			if (m_Entry == null)
			{
				FileInfo = null;
				return false;
			}
			FileInfo = new TarHeader
			{
				FileName = m_Entry.Name,
				EntryType = m_Entry.EntryType == System.Formats.Tar.TarEntryType.Directory ? EntryType.Directory : EntryType.File
			};
			return true;
		}

		public void Read(Stream dataDestination)
		{
			if (m_Entry.DataStream != null)
			{
				m_Entry.DataStream.CopyTo(dataDestination);
			}
		}
	}
}
