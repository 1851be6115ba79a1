using System.IO;
using System.IO.Compression;
using System.Linq;

namespace ProxyPortable.Utilities.Compression
{
	public class GzipCompression
	{
		/// <summary>
		/// Packs the files into a zip archive, each under its own name: a new archive, or, with
		/// Append, added to the one there. The archive itself is left out when it is in the list.
		/// </summary>
		public void CompressFiles(bool Append, string ZipFilePath, string[] Files)
		{
			using (FileStream Stream = Append ? File.Open(ZipFilePath, FileMode.OpenOrCreate) : File.Create(ZipFilePath))
			using (ZipArchive Archive = new ZipArchive(Stream, Append ? ZipArchiveMode.Update : ZipArchiveMode.Create))
			{
				foreach (string FilePath in Files.Where(f => Path.GetFullPath(f) != Path.GetFullPath(ZipFilePath)))
					Archive.CreateEntryFromFile(FilePath, Path.GetFileName(FilePath));
			}
		}
	}
}
