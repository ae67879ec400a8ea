// Stand-in for the host's photo metadata library (plain stand-in): writes an image as a JPEG file,
// over System.Drawing.
namespace IXVEVO.CUE.Imaging
{
	/// <summary>
	/// Which metadata Save carries over.
	/// </summary>
	public enum PropertySettings
	{
		Standard,
	}

	/// <summary>
	/// Writer for images that come from one source file.
	/// </summary>
	public interface IMetadataManager
	{
		/// <summary>
		/// Writes image to filePath as a JPEG file (the one format callers ask for), replacing a
		/// file that is there. The source's metadata is not carried over (System.Drawing cannot
		/// write it on every platform); the pixels are stored as the image holds them, so an
		/// image that was turned upright on loading is saved upright.
		/// </summary>
		void Save(LEAD.Drawing.Image image, string filePath, uint format, uint settings, System.Drawing.Size size, float quality);
	}

	public class MetadataManagerFactory
	{
		public MetadataManagerFactory()
		{
		}

		public IMetadataManager CreateInstance(string filePath)
		{
			return new MetadataManager();
		}
	}

	/// <summary>
	/// Sets up the metadata readers; over System.Drawing there is nothing to prepare.
	/// </summary>
	public class MetadataFactory
	{
		public MetadataFactory()
		{
		}

		public void CreateInstance()
		{
		}
	}

	internal class MetadataManager : IMetadataManager
	{
		public void Save(LEAD.Drawing.Image image, string filePath, uint format, uint settings, System.Drawing.Size size, float quality)
		{
			LEAD.ImageFiles.Save(image._Image, filePath, LEAD.Drawing.Imaging.ImageFormat.Jpeg, true);
		}
	}
}
