/*
 * Checks two small helpers with no UI: Rot13 moves each letter 13 places within its own case and
 * keeps every other character, and MIMEType maps a file extension to its MIME type.
 */
using System.Collections;
using IXVEVO.CUE.Gallery.InstantShare;
using Xunit;

namespace InstantShare.Tests
{
	public class RulesTests
	{
		[Fact]
		public void Rot13RotatesLettersWithinTheirCaseAndKeepsTheRest()
		{
			Rot13 rot = new Rot13();
			rot.setstr("Hello, World! Zz-Nn 42");
			// doit must follow setstr before getenc reads the result; setting a new string on the
			// same object shows it can be reused for a second run.
			rot.doit();
			Assert.Equal("Uryyb, Jbeyq! Mm-Aa 42", rot.getenc());
			rot.setstr("Abc");
			rot.doit();
			Assert.Equal("Nop", rot.getenc());
		}

		[Fact]
		public void MimeTypeComesFromTheExtensionTable()
		{
			Assert.Equal("image/jpeg", MIMEType.GetMimeFromExtension(".jpeg"));
			Assert.Equal("image/png", MIMEType.GetMimeFromExtension(".png"));
		}
	}
}
