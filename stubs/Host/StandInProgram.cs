// Stand-in for the programs the tab starts by path (plain stand-in): the tour player (help/player/Flashpla.exe,
// given the tour file) and the setup program (program/hpqiscfg.exe). One small program placed under both
// names: it opens a window that names the program and the file it was given.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Stubs
{
	public class StandInProgram
	{
		[STAThread]
		static void Main(string[] args)
		{
			string program = Path.GetFileName(Environment.GetCommandLineArgs()[0]);
			string file = (args.Length > 0) ? args[0] : "(no file)";
			Trace.WriteLine("StandInProgram:  Main " + program + " " + file);

			Form form = new Form();
			form.Text = program + " - " + file;
			form.ClientSize = new Size(480, 120);
			form.StartPosition = FormStartPosition.CenterScreen;

			Label label = new Label();
			label.Name = "_FileLabel";
			label.Text = program + " started with: " + file;
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			form.Controls.Add(label);

			Application.Run(form);
		}
	}
}
