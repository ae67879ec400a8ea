/*
 * Hosts the copy-to-CD flow as a tab page. Construction builds a header panel and a CDFlow, places
 * the flow's work panel below the header and listens for the flow's cancel event. Activate stores
 * the session, hands it to the header, adds both panels again and starts the copy, while the tab
 * activate and deactivate calls pass straight to the flow. On cancel the page raises Transition
 * with cdFlowCancel before telling the flow to deactivate.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IXVEVO.CUE.Windows.Controls.LimitedL10N ;
using IXVEVO.CUE.Gallery.CDFlow ;
using IXVEVO.CUE.Gallery.Framework.Tray ;

namespace IXVEVO.CUE.Gallery.InstantShare
{	
	//	/// <summary>
	//	/// Summary description for CdFlowWrapper.
	//	/// </summary>
	public class CdFlowWrapper : ISTabPage
	{
		public IXVEVO.CUE.Gallery.CDFlow.CDFlow	_CdFlow ;
		public SessionObject	_SessionObject ;
		private IXVEVO.CUE.Gallery.Framework.Tray.ItemTray	_TrayInstance ;

		private System.ComponentModel.Container components = null;

		public CdFlowWrapper():base()
		{						
			InitializeComponent();
			// Has to follow InitializeComponent, because it sizes the work panel from Width and
			// Height, which the designer code sets from resources.
			InitializeComponent2();
		}
		#region Events
		public event TransitionEvent Transition;
		#endregion
		#region public override void Activate(ref SessionObject so )
		public override void Activate(ref SessionObject so )
		{
			System.Diagnostics.Trace.WriteLine("CDWrapper:  Activate:");
			_SessionObject	= so;			

			_HeaderPanel.SessionObj	= this._SessionObject ;
			this.Controls.Add(_HeaderPanel);
			this.Controls.Add(_CdFlow._WorkPanel) ;
			_CdFlow.ISActivateCopyToCD() ;
		}
		#endregion
		#region public void ISTabActivate()
		public void ISTabActivate()
		{						
			_CdFlow.ISTabActivate() ;
		}
		#endregion
		#region	public void	ISTabDeactivate() 
		public void	ISTabDeactivate()
		{											
			_CdFlow.ISTabDeactivate() ;
		}
		#endregion
		private HeaderPanel _HeaderPanel = new HeaderPanel() ;
#region Property - TrayInstance
		public IXVEVO.CUE.Gallery.Framework.Tray.ItemTray TrayInstance
		{
			get { return _TrayInstance ; }
			set 
			{ 
				_TrayInstance = value ;
				// Setting the tray also hands it to the flow as MySelections; _CdFlow is created
				// in the constructor, so this works once the page exists.
				_CdFlow.MySelections	= _TrayInstance	;
			}
		}
#endregion CD flow cancelled
		private void	CancelCDFlow_Click(Object sender, EventArgs e)
		{						
			TransEventArgs te = new TransEventArgs( Transitions.cdFlowCancel,true,"", "") ;
			// Subscribers are told about the cancel before ISDeactivateCopyToCD is called.
			Transition(this, te) ;			
			_CdFlow.ISDeactivateCopyToCD() ;			
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (CdFlowWrapper));
			// 
			// CdFlowWrapper
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "CdFlowWrapper";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}

		private void InitializeComponent2() 
		{
			_HeaderPanel._TitleLabel.Text = _isResources.StringResourceManager.GetString("WelcomeHeaderc") ;
			this.Controls.Add(this._HeaderPanel);
			
			_CdFlow = new IXVEVO.CUE.Gallery.CDFlow.CDFlow();
			this.Controls.Add(_CdFlow._WorkPanel) ;

			// The work panel starts 65 pixels down and fills the remaining height; for example, a
			// 600-pixel-high page gives a panel 535 pixels high.
			_CdFlow._WorkPanel.Location = new System.Drawing.Point(0, 65);
			_CdFlow.Size = new System.Drawing.Size(this.Width,this.Height-65) ;
			_CdFlow._WorkPanel.Size = new System.Drawing.Size(this.Width,this.Height-65);
			// Anchoring on all four sides lets the panel follow the page's size after this initial
			// sizing.
			_CdFlow._WorkPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right |
				AnchorStyles.Top | AnchorStyles.Bottom ;		
			_CdFlow.CancelCDFlow += new System.EventHandler(this.CancelCDFlow_Click);

			this.Anchor = AnchorStyles.Left | AnchorStyles.Right |
				AnchorStyles.Top | AnchorStyles.Bottom ;		
		}
		#endregion
	}
}
