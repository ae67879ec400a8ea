/*
 * Builds the page that lists every online service of the session's chosen service class and
 * reports the user's choice through the Transition event. Activate asks the session's API for the
 * class, puts its name in the header, and stacks one ServiceInfoControl row per service in a
 * scrolling panel. Clicking a row's icon stores its service type in the shared session object and
 * moves on. The cancel button, a click matched to no row, or any failure while building the list
 * reports a cancel instead.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using IXVEVO.CUE.Windows.Controls.OneVoice;
using ControlAreaRadioButton = IXVEVO.CUE.Windows.Controls.OneVoice.ControlAreaRadioButton;


namespace IXVEVO.CUE.Gallery.InstantShare
{
	public class UIServiceObj
	{
		public ISServiceButton	ServiceButton;	// Used when displaying service classes as radio buttons
		public String			strServiceName;
		public int				strServiceType;
		public String			strDescription;
		public String			strFileTypes;
		public uint				strMaxUploadFileSize;
		public int				IntentType;
		public UIServiceObj()
		{
			ServiceButton = new ISServiceButton();
			strServiceType = 0;
			strDescription = null;
			strServiceName = null;
			strFileTypes = null;
			strMaxUploadFileSize = 0;
			IntentType = 0;
		}
		
	}

	public class UIServiceClassObj
	{
		public ISServiceButton	ServiceButton;
		public int				ServiceType;
		public String			ServiceClassName;
		public String			Description;
		public UIServiceClassObj ()
		{
			ServiceButton = new ISServiceButton();
			ServiceType = 0;
			Description = null;
			ServiceClassName = null;
		}
	}

	public class ISServiceButton : ControlAreaRadioButton
	{
		public int	_Type = 0;
	}

	public class ServiceClassButtonList: CollectionBase
	{
		public void Add(UIServiceObj servClass)
		{
			List.Add(servClass);
		}

		public UIServiceObj this[int index]
		{
			get
			{
				return((UIServiceObj)List[index]);
			}
		}
	}

	/// <summary>
	/// Summary description for ServiceList.
	/// </summary>
	public class ServiceList: CollectionBase
	{
		public void Add(UIServiceObj serv)
		{
			List.Add(serv);
		}

		public UIServiceObj this[int index]
		{
			get
			{
				return((UIServiceObj)List[index]);
			}
		}
	}

	/// <summary>
	/// One row of the service list: a 102-pixel icon on the left, a bold name and a wrapping
	/// description to its right, and a tooltip whose lifetime is tied to the row's components
	/// container.
	/// </summary>
	public class ServiceInfoControl:System.Windows.Forms.UserControl
	{
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox _LargeIcon;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _DescriptionText;
		public int _ServiceType;
		public IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _ServiceName;
		public System.Windows.Forms.ToolTip _Tooltip;
	
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ServiceInfoControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._LargeIcon = new IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox();
			this._DescriptionText = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ServiceName = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._Tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// _LargeIcon
			// 
			this._LargeIcon.Location = new System.Drawing.Point(4, 2);
			this._LargeIcon.Name = "_LargeIcon";
			this._LargeIcon.Size = new System.Drawing.Size(102, 102);
			this._LargeIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._LargeIcon.TabIndex = 0;
			this._LargeIcon.TabStop = false;
			// 
			// _DescriptionText
			// 
			this._DescriptionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._DescriptionText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._DescriptionText.Image = null;
			this._DescriptionText.Location = new System.Drawing.Point(120, 40);
			this._DescriptionText.Name = "_DescriptionText";
			this._DescriptionText.Size = new System.Drawing.Size(360, 56);
			this._DescriptionText.TabIndex = 1;
			this._DescriptionText.Text = "_DescriptionText";
			// 
			// _ServiceName
			// 
			this._ServiceName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._ServiceName.Image = null;
			this._ServiceName.Location = new System.Drawing.Point(120, 8);
			this._ServiceName.Name = "_ServiceName";
			this._ServiceName.Size = new System.Drawing.Size(360, 23);
			this._ServiceName.TabIndex = 2;
			this._ServiceName.Text = "_ServiceName";
			// 
			// ServiceInfoControl
			// 
			this.Controls.Add(this._ServiceName);
			this.Controls.Add(this._DescriptionText);
			this.Controls.Add(this._LargeIcon);
			this.Name = "ServiceInfoControl";
			this.Size = new System.Drawing.Size(490, 108);
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Summary description for ServiceInformation.
	/// </summary>
	public class ServiceInformation : ISTabPage
	{
		/// <summary>
		/// Row layout for Activate: each row starts TopMargin pixels down, plus one pitch of
		/// ControlHeight + HeightSpacing (109 pixels) for every earlier row.
		/// </summary>
		private const int LeftMargin = 0;
		private const int TopMargin = 2;
		private const int ControlHeight = 104;
		private const int HeightSpacing = 5;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _Instruction;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel _ScrollPanel;
		private CommandButton _CancelButton;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox _DoNotShow;

		/// <summary>
		/// Created with the page and added to its controls in InitializeUI; Activate puts the
		/// service class short name in its title.
		/// </summary>
		HeaderPanel		_HeaderPanel = new HeaderPanel();
		SessionObject	_SessionObject;

		public event		TransitionEvent  Transition;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ServiceInformation()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeUI();
			InitializeStrings();

			// Activate and the click handlers read and write this shared session, not the object
			// passed to Activate.
			_SessionObject = SessionObject.Instance();
		}

		private void InitializeUI()
		{
			System.Diagnostics.Trace.WriteLine("ServiceInformation:  InitializeUI");
			_Instruction.Text = this._isResources.StringResourceManager.GetString("Shrek-InstructionInformation");
			_CancelButton.Text = this._isResources.StringResourceManager.GetString("BtnCancel");
			_DoNotShow.Text = this._isResources.StringResourceManager.GetString("GoOnlineDontShow2");
			_DoNotShow.Visible = false;
			Controls.Add(_HeaderPanel);
		}

		private void InitializeStrings()
		{
		}

		public override void Activate(ref SessionObject so)
		{
			System.Diagnostics.Trace.WriteLine("ServiceInformation:  Activate");
			_HeaderPanel.SessionObj = _SessionObject;
			// Clearing first keeps rows from an earlier activation from piling up under the new
			// ones; the old rows are disposed, since nothing else holds them.
			System.Windows.Forms.Control[] oldRows = new System.Windows.Forms.Control[_ScrollPanel.Controls.Count];
			_ScrollPanel.Controls.CopyTo(oldRows, 0);
			_ScrollPanel.Controls.Clear();
			foreach (System.Windows.Forms.Control oldRow in oldRows)
			{
				oldRow.Dispose();
			}
			int		NextX;
			int		NextY;
			int		count = 0;

			try
			{
				// The service class comes from _ServiceClassType in the session; if this lookup or
				// any later step throws, the catch below ends the page.
				IXVEVO.InstantShare.ServiceClassInfo	classInfo =_SessionObject._HPISAPI.GetServiceClassInfo(_SessionObject._ServiceClassType);
				_HeaderPanel._TitleLabel.Text = classInfo.ServiceClassShortName;

				foreach (IXVEVO.InstantShare.ServiceInfo info in classInfo.Services)
				{
					ServiceInfoControl sic = new ServiceInfoControl();

					sic._ServiceType = info.ServiceType;

					// Replace ampersands.
					String tempString = info.Description.Replace("&amp;", "&");
					// Entity-encoded ampersands are decoded first, then every ampersand is doubled
					// so the label shows it literally instead of taking it as a mnemonic marker.
					// For example, "Photos &amp; Prints" becomes "Photos & Prints" and then
					// "Photos && Prints".
					sic._DescriptionText.Text = tempString.Replace("&", "&&");

					// Replace ampersands.
					tempString = info.ServiceShortName.Replace("&amp;", "&");
					sic._ServiceName.Text = tempString.Replace("&", "&&");

					sic._LargeIcon.Image = info.LargeIconBmp;

					// Add event handlers
					sic._LargeIcon.Click += new System.EventHandler(_LargeIcon_Click);
					// The hover handlers only toggle a single-line border on the icon, as a
					// highlight while the pointer is over it.
					sic._LargeIcon.MouseEnter += new System.EventHandler(this._LargeIcon_MouseEnter);
					sic._LargeIcon.MouseLeave += new System.EventHandler(this._LargeIcon_MouseLeave);

					// Attach Tooltip information to the screen components.
					sic._Tooltip.SetToolTip(sic, info.ServiceTooltip);
					// The same tooltip text goes on the row and on each child, because a tooltip
					// shows only for the control under the pointer.
					sic._Tooltip.SetToolTip(sic._LargeIcon, info.ServiceTooltip);
					sic._Tooltip.SetToolTip(sic._DescriptionText, info.ServiceTooltip);
					sic._Tooltip.SetToolTip(sic._ServiceName, info.ServiceTooltip);

					sic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));

					NextX = LeftMargin;
					// Rows stack at a 109-pixel pitch: the third service, with count 2, lands at 2
					// + 2 * (104 + 5) = 220.
					NextY = TopMargin + (count * (ControlHeight + HeightSpacing));

					sic.Location = new Point(NextX, NextY);
					this._ScrollPanel.Controls.Add(sic);
					sic.BringToFront();

					count++;
				}
				// The launch parameter is reset only after every row has been built; a failure
				// leaves it unchanged.
				_SessionObject._LaunchParam = InstantShare.ISLaunchParams.none;
			}
			catch
			{
				// Reached on any exception, even after some rows were already added; the user sees
				// a message and the page reports a cancel.
				System.Diagnostics.Trace.WriteLine("ServiceInformation:  Exception");
				// No services are available.
				MessageDialog.Show(_isResources.StringResourceManager.GetString("Shrek-ErrorServiceNotAvailable"),
					_isResources.StringResourceManager.GetString("Shrek-LabelHPPhotosmartPremier"), MessageBoxButtons.OK);
				// Type -1 marks that no service was chosen, the same value the cancel button
				// stores.
				_SessionObject._Type = -1;
				TransEventArgs	cancelArgs = new TransEventArgs(Transitions.ServiceInfoCancel, true, "", "");
				Transition(this, cancelArgs);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._Instruction = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._ScrollPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
			this._CancelButton = new CommandButton();
			this._DoNotShow = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
			this.SuspendLayout();
			// 
			// _Instruction
			// 
			this._Instruction.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this._Instruction.Image = null;
			this._Instruction.Location = new System.Drawing.Point(12, 56);
			this._Instruction.Name = "_Instruction";
			this._Instruction.Size = new System.Drawing.Size(488, 40);
			this._Instruction.TabIndex = 0;
			this._Instruction.Text = "_Instruction";
			// 
			// _ScrollPanel
			// 
			this._ScrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._ScrollPanel.AutoScroll = true;
			this._ScrollPanel.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this._ScrollPanel.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this._ScrollPanel.Location = new System.Drawing.Point(16, 104);
			this._ScrollPanel.Name = "_ScrollPanel";
			this._ScrollPanel.Size = new System.Drawing.Size(528, 200);
			this._ScrollPanel.TabIndex = 2;
			// 
			// _CancelButton
			// 
			this._CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._CancelButton.CommandButtonStyle = CommandButtonStyleEnum.Square;
			this._CancelButton.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this._CancelButton.Image = null;
			this._CancelButton.Location = new System.Drawing.Point(440, 328);
			this._CancelButton.Name = "_CancelButton";
			this._CancelButton.Size = new System.Drawing.Size(106, 21);
			this._CancelButton.TabIndex = 3;
			this._CancelButton.Text = "_CancelButton";
			this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
			// 
			// _DoNotShow
			// 
			this._DoNotShow.Image = null;
			this._DoNotShow.Location = new System.Drawing.Point(16, 320);
			this._DoNotShow.Name = "_DoNotShow";
			this._DoNotShow.Size = new System.Drawing.Size(416, 24);
			this._DoNotShow.TabIndex = 4;
			this._DoNotShow.Text = "_DoNotShow";
			this.BackColor = System.Drawing.SystemColors.Window;
			// 
			// ServiceInformation
			// 
			this.Controls.Add(this._DoNotShow);
			this.Controls.Add(this._CancelButton);
			this.Controls.Add(this._ScrollPanel);
			this.Controls.Add(this._Instruction);
			this.Name = "ServiceInformation";
			this.Size = new System.Drawing.Size(559, 360);
			this.ResumeLayout(false);
		}
	
		#endregion Component Designer generated code

		/// <summary>
		/// Clears the chosen service type to -1 and raises the same cancel transition used by
		/// Activate's error path.
		/// </summary>
		private void _CancelButton_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Trace.WriteLine("ServiceInformation:  _CancelButton_Click");
			_SessionObject._Type = -1;
			TransEventArgs	cancelArgs = new TransEventArgs(Transitions.ServiceInfoCancel, true, "", "");
			Transition(this, cancelArgs);
		}

		private void _LargeIcon_MouseEnter(object sender, System.EventArgs e)
		{
			IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox pictureBox = (IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox)sender;
			pictureBox.BorderStyle = BorderStyle.FixedSingle;
		}

		private void _LargeIcon_MouseLeave(object sender, System.EventArgs e)
		{
			IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox pictureBox = (IXVEVO.CUE.Windows.Controls.LimitedL10N.PictureBox)sender;
			pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		/// <summary>
		/// Finds the row whose icon raised the click by walking the scroll panel's children; the
		/// foreach cast relies on Activate having put only ServiceInfoControl rows there.
		/// </summary>
		private void _LargeIcon_Click(object sender, System.EventArgs e)
		{
			// Save which service was selected.
			foreach (ServiceInfoControl sic in _ScrollPanel.Controls)
			{
				if (sic._LargeIcon == sender)
				{
					_SessionObject._Type = sic._ServiceType;
					// Service class 0 goes straight to the destination step with the To, From,
					// Message and Subject fields emptied; any other class goes to the next service
					// step with those fields untouched.
					if (_SessionObject._ServiceClassType == SessionObject.CLIENT_EMAIL_SERVICECLASS)
					{
						_SessionObject._To = "";
						_SessionObject._From = "";
						_SessionObject._Message = "";
						_SessionObject._Subject = "";
					
						TransEventArgs	emailArgs = new TransEventArgs(Transitions.showDestExecDest, true, "", "");
						Transition(this, emailArgs);
					}
					else
					{
						TransEventArgs	nextArgs = new TransEventArgs(Transitions.ServiceInfoNext, true, "", "");
						Transition(this, nextArgs);
					}
					return;
				}
			}

			// Only reached when no row owns the clicked icon, which is reported as a cancel.
			TransEventArgs	cancelArgs = new TransEventArgs(Transitions.ServiceInfoCancel, true, "", "");
			Transition(this, cancelArgs);
		}
	}
}
