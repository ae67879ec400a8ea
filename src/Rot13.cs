/*
 * Rotates ASCII letters 13 places within their case; call setstr, then doit, then read getenc.
 */
using System;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class Rot13
	{

		public void setstr (string temp)
		{
			this.str = temp;
		}


		public string getstr()
		{
			return this.str;
		}

		public string getenc()
		{
			return this.mystr;
		}

		public void doit()
		{
			int i;
			char crot;

			this.mystr = "";
			for(i=0; i< str.Length; i++)
			{
				if ((str[i] >= 'A') && (str[i] < '['))
				{
					crot = (char) (str[i] + 13);
					// '[' follows 'Z', so e.g. 'N'+13 gives '[' and wraps to 'A'.
					if (crot >= '[')
						crot = (char) (crot - 26);
				}
				else
					if ((str[i] >= 'a') && (str[i] < '{'))
				{
					crot = (char) (str[i] + 13);
					if (crot >= '{')
						crot = (char) (crot - 26);
				}
				else
					crot = str[i];

				this.mystr = this.mystr + Convert.ToString(crot);
			}
		}
		private string mystr="";
		private string str;

	}
}
