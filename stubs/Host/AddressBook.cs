// Stand-in for the mail program's address book (plain stand-in for its COM interop assembly). OpenAddressBook
// gives the recipients picked in the address book as To, CC and BCC; here they are read from the contacts file
// named by the setting IS_CONTACTS_FILE. With no setting or no such file there is no address book, and
// OpenAddressBook throws the COM error 0x80040065.
//
// Contacts file: plain text, one entry a line, "Field: value". Field is To, CC or BCC (any case) and value
// is a comma-separated list of e-mail addresses; several lines of the same field are joined with commas.
// A line "Error: <HRESULT in hex>" makes OpenAddressBook fail with that COM error instead, as the mail
// program does (e.g. 0x80040066 default not supported, 0x80040067 silent, 0x800407D1 MAPI failure,
// 0x800407D2 MAPI unknown, 0x800407D3 MAPI silent). Empty lines and lines starting with '#' are skipped.
//   # example
//   To: anna@example.com, ben@example.com
//   CC: carl@example.com
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Interop.HPAddressBk
{
	public class AddressBookClass
	{
		private const int ADRBK_E_NOADDRESSBOOKS = unchecked((int)0x80040065);

		private string _To = "";
		private string _CC = "";
		private string _BCC = "";

		public AddressBookClass()
		{
		}

		public string To
		{
			get { return _To; }
		}

		public string CC
		{
			get { return _CC; }
		}

		public string BCC
		{
			get { return _BCC; }
		}

		public void OpenAddressBook()
		{
			Trace.WriteLine("AddressBookClass:  OpenAddressBook");
			string file = Environment.GetEnvironmentVariable("IS_CONTACTS_FILE");
			if (file == null || file.Trim() == "" || !File.Exists(file))
			{
				throw new COMException("no address book", ADRBK_E_NOADDRESSBOOKS);
			}

			string to = "", cc = "", bcc = "";
			foreach (string rawLine in File.ReadAllLines(file))
			{
				string line = rawLine.Trim();
				int colon = line.IndexOf(':');
				if (line == "" || line.StartsWith("#") || colon < 0)
				{
					continue;
				}
				string field = line.Substring(0, colon).Trim().ToLowerInvariant();
				string value = line.Substring(colon + 1).Trim();
				switch (field)
				{
					case "to":
						to = Join(to, value);
						break;
					case "cc":
						cc = Join(cc, value);
						break;
					case "bcc":
						bcc = Join(bcc, value);
						break;
					case "error":
						string hex = value.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? value.Substring(2) : value;
						int hResult = unchecked((int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						throw new COMException("address book error", hResult);
				}
			}
			_To = to;
			_CC = cc;
			_BCC = bcc;
		}

		// Appends a comma-separated list to another, dropping blanks around and between addresses.
		private static string Join(string list, string more)
		{
			foreach (string address in more.Split(','))
			{
				if (address.Trim() != "")
				{
					list = (list == "") ? address.Trim() : list + "," + address.Trim();
				}
			}
			return list;
		}
	}
}
