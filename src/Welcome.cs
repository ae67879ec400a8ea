/*
 * Builds a welcome tab that shows a terms-of-service control and keeps destination panels that it
 * swaps on callbacks. A drop on the destination panel replaces it with an email panel for the
 * dropped destination and image. EmptyDestinationPanelClicked replaces it with an edit panel. Any
 * exception during a swap is shown in a message dialog.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Security.Policy;


using IXVEVO.CUE.Windows.Controls.OneVoice;
using IXVEVO.CUE.Gallery.Asset;
using IXVEVO.CUE.Gallery.InstantShareResources;


namespace IXVEVO.CUE.Gallery.InstantShare
{
	/// <summary>
	/// Summary description for Welcome.
	/// </summary>
	public class Welcome : ISTabPage
	{

		private ShowDestinationPanel _ShowDestPanel;
		private SendEmailToDestination _SendEmailToDest;
		private EditDestinationPanel _EditDestPanel;
		private TermsOfServices _TermsOfServices;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public event IXVEVO.CUE.Gallery.InstantShare.TransitionEvent Transition;

		/// <summary>
		/// Only the terms-of-service control is added to Controls here; the panels stay unattached
		/// until a handler adds one.
		/// </summary>
		public Welcome()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitializeComponent2();
			SetupUI();

			this.Controls.Add(_TermsOfServices);
		}
		#region UI element setup

		private void SetupUI()
		{
			Resources res = new Resources();
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// Welcome
			// 
			this.Name = "Welcome";
			this.Size = new System.Drawing.Size(619, 407);
			this.ResumeLayout(false);

		}
		#endregion //Component Designer generated code

		private void InitializeComponent2()
		{
			_TermsOfServices = new TermsOfServices();
			_ShowDestPanel = new ShowDestinationPanel();
			// The drop callback is registered through DragDropEventHandler and fires
			// ShowDestinationDragDropEventHandler.
			ShowDestinationPanel.ThumbDragDropDelegate dd = new ShowDestinationPanel.ThumbDragDropDelegate(this.ShowDestinationDragDropEventHandler);
			_ShowDestPanel.DragDropEventHandler(dd);
			ShowDestinationPanel.EmptyDestinationPanelClickDelegate ec = new ShowDestinationPanel.EmptyDestinationPanelClickDelegate(this.EmptyDestinationPanelClicked);
			_EditDestPanel = new EditDestinationPanel();
			_SendEmailToDest = new SendEmailToDestination();
		}

		/// <summary>
		/// Removes, disposes and clears the destination panel, then replaces the email panel built
		/// at construction with one for the dropped destination and bitmap, and shows it.
		/// </summary>
		public void ShowDestinationDragDropEventHandler (Destination dest, Bitmap bitMap)
		{
			try
			{
				this.Controls.Remove(_ShowDestPanel);
				_ShowDestPanel.Dispose();
				_ShowDestPanel = null;
				this._SendEmailToDest = new SendEmailToDestination(dest, bitMap);
				this.Controls.Add(_SendEmailToDest);
				_SendEmailToDest.Show();
			}
			catch(Exception e)
			{
				MessageDialog.Show(e.Message.ToString());
			}
		}

		/// <summary>
		/// Same swap as the drop handler, but it shows a fresh edit panel in place of the
		/// destination panel.
		/// </summary>
		public void EmptyDestinationPanelClicked()
		{
			try
			{
				this.Controls.Remove(_ShowDestPanel);
				_ShowDestPanel.Dispose();
				_ShowDestPanel = null;
				this._EditDestPanel = new EditDestinationPanel();
				this.Controls.Add(_EditDestPanel);
				_EditDestPanel.Show();
			}
			catch(Exception e)
			{
				MessageDialog.Show(e.Message.ToString());
			}
		}
	}
}
