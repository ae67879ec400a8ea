// Stand-in for the host's CD writer flow (plain stand-in): a work panel listing the tray's photos that would
// be copied to a CD, and a control panel whose Cancel button ends the flow (CancelCDFlow). Nothing is written.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using IXVEVO.CUE.Gallery.Asset;
using IXVEVO.CUE.Gallery.Framework.Tray;

namespace IXVEVO.CUE.Gallery.CDFlow
{
	public class CDFlow
	{
		public Panel _WorkPanel;
		public Panel _ControlPanel;

		public event EventHandler CancelCDFlow;

		private ItemTray _MySelections = null;
		private bool _Active = false;
		private Label _TitleLabel;
		private ListBox _PhotoList;
		private Label _CountLabel;
		private Button _CancelButton;

		public CDFlow()
		{
			_WorkPanel = new Panel();
			_TitleLabel = new Label();
			_TitleLabel.Text = "Copy to CD: photos to copy";
			_TitleLabel.Dock = DockStyle.Top;
			_PhotoList = new ListBox();
			_PhotoList.Name = "_PhotoList";
			_PhotoList.Dock = DockStyle.Fill;
			_PhotoList.IntegralHeight = false;
			_WorkPanel.Controls.Add(_PhotoList);
			_WorkPanel.Controls.Add(_TitleLabel);

			_ControlPanel = new Panel();
			_CountLabel = new Label();
			_CountLabel.Location = new Point(8, 8);
			_CountLabel.Size = new Size(150, 20);
			_CancelButton = new Button();
			_CancelButton.Name = "_CancelButton";
			_CancelButton.Text = "Cancel";
			_CancelButton.Location = new Point(8, 36);
			_CancelButton.Click += new EventHandler(_CancelButton_Click);
			_ControlPanel.Controls.Add(_CountLabel);
			_ControlPanel.Controls.Add(_CancelButton);
		}

		public Size Size
		{
			set { _WorkPanel.Size = value; }
		}

		/// <summary>
		/// The tray whose photos are copied.
		/// </summary>
		public ItemTray MySelections
		{
			set { _MySelections = value; }
		}

		public void ISActivateCopyToCD()
		{
			Trace.WriteLine("CDFlow:  ISActivateCopyToCD");
			_Active = true;
			ListPhotos();
		}

		public void ISDeactivateCopyToCD()
		{
			Trace.WriteLine("CDFlow:  ISDeactivateCopyToCD");
			_Active = false;
			_PhotoList.Items.Clear();
			_CountLabel.Text = "";
		}

		// Coming back to the tab while the flow is on shows the tray as it is now.
		public void ISTabActivate()
		{
			Trace.WriteLine("CDFlow:  ISTabActivate");
			if (_Active)
			{
				ListPhotos();
			}
		}

		public void ISTabDeactivate()
		{
			Trace.WriteLine("CDFlow:  ISTabDeactivate");
		}

		private void ListPhotos()
		{
			_PhotoList.Items.Clear();
			if (_MySelections != null)
			{
				AssetList items = _MySelections.AllItems();
				for (int i = 0; i < items.Count; i++)
				{
					_PhotoList.Items.Add(items[i].PathName);
				}
			}
			_CountLabel.Text = _PhotoList.Items.Count + " photo(s)";
		}

		private void _CancelButton_Click(object sender, EventArgs e)
		{
			Trace.WriteLine("CDFlow:  Cancel");
			if (CancelCDFlow != null)
			{
				CancelCDFlow(this, EventArgs.Empty);
			}
		}
	}
}
