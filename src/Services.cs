namespace IXVEVO.CUE.Gallery.InstantShare {
	/// <summary>
	/// Describes a sharing service by name, type and path.
	/// </summary>
	public class Services
	{
		/// <summary>
		/// All fields start as empty strings rather than null.
		/// </summary>
		public string name;
		public string type;
		public string path;

		public Services()
		{
			name = "";
			type = "";
			path = "";
		}
	}
}
