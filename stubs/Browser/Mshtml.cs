// Stand-in for the HTML document object model interop of the web browser control (plain stand-in):
// a loaded page's document with its links (anchors and image-map areas).
namespace mshtml
{
	using System.Collections;

	/// <summary>
	/// A loaded page as its callers read it.
	/// </summary>
	public interface IHTMLDocument2
	{
		/// <summary>
		/// The page's anchors and image-map areas that have an href, in page order; each item is
		/// an HTMLAnchorElementClass or an HTMLAreaElementClass.
		/// </summary>
		IHTMLElementCollection links { get; }
	}

	/// <summary>
	/// A collection of page elements, enumerated with foreach.
	/// </summary>
	public interface IHTMLElementCollection : IEnumerable
	{
	}

	/// <summary>
	/// An anchor of a loaded page.
	/// </summary>
	public class HTMLAnchorElementClass
	{
		private string _Href;
		private string _InnerText;

		internal HTMLAnchorElementClass(string href, string innerText)
		{
			_Href = href;
			_InnerText = innerText;
		}

		/// <summary>
		/// The link's target: absolute as written in the page, or resolved against the page's
		/// address when relative.
		/// </summary>
		public string href
		{
			get
			{
				return _Href;
			}
		}

		/// <summary>
		/// The anchor's text without markup.
		/// </summary>
		public string innerText
		{
			get
			{
				return _InnerText;
			}
		}
	}

	/// <summary>
	/// An image-map area of a loaded page.
	/// </summary>
	public class HTMLAreaElementClass
	{
		private string _Href;

		internal HTMLAreaElementClass(string href)
		{
			_Href = href;
		}

		public string href
		{
			get
			{
				return _Href;
			}
		}
	}

	/// <summary>
	/// Element collection over a fixed list.
	/// </summary>
	internal class HTMLElementCollection : IHTMLElementCollection
	{
		private ArrayList _Elements;

		internal HTMLElementCollection(ArrayList elements)
		{
			_Elements = elements;
		}

		public IEnumerator GetEnumerator()
		{
			return _Elements.GetEnumerator();
		}
	}
}
