using System.Resources;

namespace IXVEVO.CUE.Gallery.InstantShareResources
{
	/// <summary>
	/// The tab's string table (Resources.resx beside this file).
	/// </summary>
	public class Resources
	{
		private static ResourceManager _StringResourceManager = new ResourceManager(typeof(Resources));

		public Resources()
		{
		}

		public ResourceManager StringResourceManager
		{
			get
			{
				return _StringResourceManager;
			}
		}
	}
}
