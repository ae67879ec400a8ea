/*
 * Progress dialog for the service-list refresh ("Check for new services" and the refresh after
 * the terms page). Two panels share the upper part of the window: the in-work panel (a heading, an
 * optional descriptive text and a running marquee bar) and the result panel (the result text). The
 * caller fills the texts, brings one panel to the front, shows the dialog modally and closes it
 * from its own timer or from the Click handlers it wires to _Button1 and _Button2. The visible
 * buttons are right-aligned at the bottom. The layout is set in code.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class UpdateServices : System.Windows.Forms.Form
	{
		#region Declarations
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _ProgressInWorkPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ProgressLabel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ProgressDescriptiveLabel;
		private System.Windows.Forms.ProgressBar _ProgressBar;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _ProgressResultPanel;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ProgressResultLabel;
		/// <summary>
		/// The callers wire their own Click handlers to these buttons.
		/// </summary>
		public IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _Button1;
		public IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton _Button2;
		#endregion Declarations

		#region construct
		public UpdateServices()
		{
			Trace.WriteLine("UpdateServices:  UpdateServices");
			InitializeComponent();
			LayoutButtons();
		}
		#endregion construct

		#region Properties
		public string ProgressDialogTitle
		{
			get { return Text; }
			set { Text = value; }
		}

		public string ProgressLabel
		{
			get { return _ProgressLabel.Text; }
			set { _ProgressLabel.Text = value; }
		}

		public string ProgressDescriptiveText
		{
			get { return _ProgressDescriptiveLabel.Text; }
			set { _ProgressDescriptiveLabel.Text = value; }
		}

		public bool ProgressDescriptiveTextVisible
		{
			get { return _ProgressDescriptiveLabel.Visible; }
			set { _ProgressDescriptiveLabel.Visible = value; }
		}

		public string txtProgressResultText
		{
			get { return _ProgressResultLabel.Text; }
			set { _ProgressResultLabel.Text = value; }
		}

		public string Button1Text
		{
			get { return _Button1.Text; }
			set { _Button1.Text = value; }
		}

		public string Button2Text
		{
			get { return _Button2.Text; }
			set { _Button2.Text = value; }
		}

		/// <summary>
		/// Kept in a field as well, because Control.Visible reads false while the form is hidden.
		/// </summary>
		private bool _Button1Visible = false;
		public bool Button1Visible
		{
			get { return _Button1Visible; }
			set
			{
				_Button1Visible = value;
				_Button1.Visible = value;
				LayoutButtons();
			}
		}

		private bool _Button2Visible = false;
		public bool Button2Visible
		{
			get { return _Button2Visible; }
			set
			{
				_Button2Visible = value;
				_Button2.Visible = value;
				LayoutButtons();
			}
		}
		#endregion Properties

		#region Panels
		public void ProgressInWorkPanelBringToFront()
		{
			_ProgressInWorkPanel.BringToFront();
		}

		public void ProgressResultPanelBringToFront()
		{
			_ProgressResultPanel.BringToFront();
		}

		/// <summary>
		/// With no control box the caption shows only once a title is set, which shrinks the
		/// client area; the size is set again here and the buttons placed for it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			ClientSize = new Size(360, 135);
			LayoutButtons();
			base.OnLoad(e);
		}

		/// <summary>
		/// Places the visible buttons from the right edge leftwards, Button2 rightmost.
		/// </summary>
		private void LayoutButtons()
		{
			int x = ClientSize.Width - 15;
			if (_Button2Visible)
			{
				x -= _Button2.Width;
				_Button2.Location = new Point(x, ClientSize.Height - _Button2.Height - 12);
				x -= 10;
			}
			if (_Button1Visible)
			{
				x -= _Button1.Width;
				_Button1.Location = new Point(x, ClientSize.Height - _Button1.Height - 12);
			}
		}
		#endregion Panels

		#region Layout
		private void InitializeComponent()
		{
			this._ProgressInWorkPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._ProgressLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ProgressDescriptiveLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ProgressBar = new System.Windows.Forms.ProgressBar();
			this._ProgressResultPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._ProgressResultLabel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._Button1 = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this._Button2 = new IXVEVO.CUE.Windows.Controls.OneVoice.CommandButton();
			this.SuspendLayout();
			// 
			// _ProgressLabel
			// 
			this._ProgressLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._ProgressLabel.Location = new System.Drawing.Point(15, 12);
			this._ProgressLabel.Name = "_ProgressLabel";
			this._ProgressLabel.Size = new System.Drawing.Size(330, 18);
			this._ProgressLabel.TabIndex = 0;
			// 
			// _ProgressDescriptiveLabel
			// 
			this._ProgressDescriptiveLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this._ProgressDescriptiveLabel.Location = new System.Drawing.Point(15, 34);
			this._ProgressDescriptiveLabel.Name = "_ProgressDescriptiveLabel";
			this._ProgressDescriptiveLabel.Size = new System.Drawing.Size(330, 32);
			this._ProgressDescriptiveLabel.TabIndex = 1;
			this._ProgressDescriptiveLabel.Visible = false;
			// 
			// _ProgressBar
			// 
			this._ProgressBar.Location = new System.Drawing.Point(15, 72);
			this._ProgressBar.Name = "_ProgressBar";
			this._ProgressBar.Size = new System.Drawing.Size(330, 16);
			this._ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this._ProgressBar.MarqueeAnimationSpeed = 50;
			this._ProgressBar.TabIndex = 2;
			// 
			// _ProgressInWorkPanel
			// 
			this._ProgressInWorkPanel.BackColor = System.Drawing.SystemColors.Window;
			this._ProgressInWorkPanel.Controls.Add(this._ProgressLabel);
			this._ProgressInWorkPanel.Controls.Add(this._ProgressDescriptiveLabel);
			this._ProgressInWorkPanel.Controls.Add(this._ProgressBar);
			this._ProgressInWorkPanel.Location = new System.Drawing.Point(0, 0);
			this._ProgressInWorkPanel.Name = "_ProgressInWorkPanel";
			this._ProgressInWorkPanel.Size = new System.Drawing.Size(360, 100);
			this._ProgressInWorkPanel.TabIndex = 0;
			// 
			// _ProgressResultLabel
			// 
			this._ProgressResultLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this._ProgressResultLabel.Location = new System.Drawing.Point(15, 12);
			this._ProgressResultLabel.Name = "_ProgressResultLabel";
			this._ProgressResultLabel.Size = new System.Drawing.Size(330, 76);
			this._ProgressResultLabel.TabIndex = 0;
			// 
			// _ProgressResultPanel
			// 
			this._ProgressResultPanel.BackColor = System.Drawing.SystemColors.Window;
			this._ProgressResultPanel.Controls.Add(this._ProgressResultLabel);
			this._ProgressResultPanel.Location = new System.Drawing.Point(0, 0);
			this._ProgressResultPanel.Name = "_ProgressResultPanel";
			this._ProgressResultPanel.Size = new System.Drawing.Size(360, 100);
			this._ProgressResultPanel.TabIndex = 1;
			// 
			// _Button1
			// 
			this._Button1.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Secondary;
			this._Button1.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._Button1.Name = "_Button1";
			this._Button1.Size = new System.Drawing.Size(80, 23);
			this._Button1.TabIndex = 2;
			this._Button1.Visible = false;
			// 
			// _Button2
			// 
			this._Button2.CommandButtonStyle = IXVEVO.CUE.Windows.Controls.OneVoice.CommandButtonStyleEnum.Secondary;
			this._Button2.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._Button2.Name = "_Button2";
			this._Button2.Size = new System.Drawing.Size(80, 23);
			this._Button2.TabIndex = 3;
			this._Button2.Visible = false;
			// 
			// UpdateServices
			// 
			// No control box: the dialog ends only through the callers' buttons or their timer.
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(360, 135);
			this.ControlBox = false;
			this.Controls.Add(this._ProgressInWorkPanel);
			this.Controls.Add(this._ProgressResultPanel);
			this.Controls.Add(this._Button1);
			this.Controls.Add(this._Button2);
			this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateServices";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion Layout
	}
}
