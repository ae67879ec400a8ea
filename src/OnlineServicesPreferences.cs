/*
 * Builds a preferences panel that lets the user pick a country for the online sharing service and
 * stores that country's code in the machine-wide registry. Construction fills a sorted
 * name-to-code table from the system's specific cultures and copies its keys into the drop-down in
 * the same order, so a drop-down index is also a table index. The constructor that takes XML then
 * preselects the saved code or, failing that, the current culture's country, and clears the change
 * flag. Reading UserRegion returns the chosen code and also writes it to the registry; with none
 * chosen it returns the saved code.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IXVEVO.CUE.Windows.Controls.LimitedL10N;
using IXVEVO.CUE.Utilities.InteropServices.ContextManager;
using System.Windows.Forms.Design;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Globalization;
using Microsoft.Win32;
using System.Text;

namespace IXVEVO.CUE.Gallery.InstantShare
{	
	public class OnlineServicesPreferences : System.Windows.Forms.UserControl
	{
		#region Data Members
		/// <summary>
		/// Key under HKEY_LOCAL_MACHINE whose Country value holds the saved two-letter code;
		/// DisplayPrefData reads it and the UserRegion getter writes it.
		/// </summary>
		private const string _REG_PATH_REMOTE="Software\\MellaDor\\DigitalImaging\\Services\\Remote";
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label lblOnlineServicesHeading;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.ComboBox cmbSelectRegionCombo;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel lnkTermsOfUse;
		private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _Title;
		private string _Country ="";
		/// <summary>
		/// Maps country display name to code, sorted by name; the drop-down items are copied from
		/// its keys in this order, so both share indices.
		/// </summary>
		private SortedList _CountryList=new SortedList();
		private IXVEVO.CUE.Gallery.InstantShareResources.Resources _isResources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
		private ContextManager _ContextManager= new ContextManager();
		bool New_Region_Selected=false;
		private System.ComponentModel.Container components = null;
		#endregion Data Members

		#region Constructors
		public OnlineServicesPreferences()
		{
			InitializeComponent();
			//no ContextID needed since we do not need to wire up the event for EditControlReady
			//This is because we need to wire it up for any presentation services invocation.
			_ContextManager.ContextID=null;
			SetupUI();
		}
		public OnlineServicesPreferences(System.Xml.XmlDocument xmlDoc)
		{
			InitializeComponent();
			// Fills the country list, which DisplayPrefData needs for matching, so it must run
			// first.
			SetupUI();
			if(xmlDoc!=null)
			{
				DisplayPrefData(xmlDoc);
			}
		}
		#endregion Constructors

		void SetupUI()
		{
			// Localized resource strings replace the designer texts set in InitializeComponent.
			this._Title.Text=_isResources.StringResourceManager.GetString("Shrek-PrefOnlineServices");
			this.lblOnlineServicesHeading.Text = _isResources.StringResourceManager.GetString("Shrek-PrefOnlineServicesDescription");
			this.cmbSelectRegionCombo.Text= _isResources.StringResourceManager.GetString("Shrek-InstructionSelectRegion");
			this.lnkTermsOfUse.Text= _isResources.StringResourceManager.GetString("Shrek-LabelTOS");
			this.lnkTermsOfUse.LinkClicked+= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkTermsOfUse_LinkClicked);
			// Wired before any selection is made, so the preselection in DisplayPrefData also
			// raises this event.
			this.cmbSelectRegionCombo.SelectedValueChanged+=new System.EventHandler(cmbSelectRegionCombo_SelectedValueChanged);

			SessionObject savedSes = SessionObject.Instance();
			cmbSelectRegionCombo.Font=savedSes._LOCFont;
			SetupRegions();
		}
		void SetupRegions()
		{
			string countryStr="";
			string twoLCharStr="";
			int paren;
			int indexCC;
			int len;
			// Get a list of all the specific cultures
			foreach( CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures)) 
			{
				// Get culture (Country) name
				paren   = ci.DisplayName.LastIndexOf('(');
				len     = ci.Name.Length;
				indexCC = ci.Name.IndexOf('-');
				// Takes the text after the last '(' and trims ')', e.g. "English (United States)"
				// gives "United States"; without '(' LastIndexOf is -1 and the whole display name
				// is used.
				countryStr = ci.DisplayName.Substring(paren+1);
				countryStr = countryStr.Trim(')');  
				// Extract the country string from the culture name
				twoLCharStr = ci.Name.Substring(indexCC+1,len-indexCC-1);
				
				// see if there are any additional characters after the '-' character
				indexCC = twoLCharStr.IndexOf('-');

				// if there were, take it out
				if (indexCC >= 0)
				{
					// Keeps only the segment right after the first '-', e.g. "en-US" gives "US".
					twoLCharStr = twoLCharStr.Substring(0, indexCC);
				}				

				//If Chinese Simplified return CN instead of CHS and TW for CHT
				if(twoLCharStr=="CHS")
				{
					twoLCharStr="CN";
				}
				else if(twoLCharStr=="CHT")
				{
					twoLCharStr="TW";
				}
				
				try
				{
					// SortedList.Add throws on a key already present, so when several cultures
					// share a country name only the first code seen is kept.
					_CountryList.Add(countryStr,twoLCharStr);
				}
					//To catch all exceptions if the country already exists in th list.
				catch
				{
				}
			}
			// Adding in the table's sorted order keeps combo indices and GetByIndex indices
			// aligned for UserRegion.
			foreach(DictionaryEntry myCountries in _CountryList) 
			{ 
				this.cmbSelectRegionCombo.Items.Add(myCountries.Key.ToString());
			} 
		}
		void DisplayPrefData(XmlDocument xmlConfig)
		{
			//reading the selected country.
			using(RegistryKey reg = Registry.LocalMachine.OpenSubKey(_REG_PATH_REMOTE))
			{
				// A missing key or a missing Country value both give null, which falls through to the
				// current-culture default.
				_Country = reg != null ? (string)reg.GetValue("Country") : null;
			}

			if(_Country!="" && _Country!=null)
			{
				foreach(DictionaryEntry myCountries in _CountryList) 
				{
					// Compares codes, then selects the matching display name; the first name with
					// that code wins.
					if(_Country==myCountries.Value.ToString())
					{
						this.cmbSelectRegionCombo.SelectedItem= myCountries.Key;
						break;
					}			
				} 
			}
			else
			{
				CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
				int paren   = ci.DisplayName.LastIndexOf('(');
				string country ="";
				country = ci.DisplayName.Substring(paren+1);
				country = country.Trim(')');
				// Builds the display name the same way SetupRegions does, e.g. "French (France)"
				// selects "France".
				this.cmbSelectRegionCombo.SelectedItem= country;
			}
			// Setting SelectedItem above raised SelectedValueChanged, so the flag is reset to show
			// no user change yet.
			New_Region_Selected=false;
		}
		public string UserRegion
		{
			get
			{
				// With nothing selected there is no index to map, so the saved code, if any, is
				// returned as it is and nothing is written.
				if(this.cmbSelectRegionCombo.SelectedIndex<0)
				{
					return _Country!=null ? _Country : "";
				}
				// Maps the drop-down index to the code at the same position in _CountryList, e.g.
				// the third listed name gives the third code.
				string cntry=this._CountryList.GetByIndex(this.cmbSelectRegionCombo.SelectedIndex).ToString();
				// CreateSubKey opens the key or creates it, so the write works on first use; every
				// read of this property rewrites the value. A user without rights to the key still
				// gets the code; only the write is skipped.
				try
				{
					using(RegistryKey reg = Registry.LocalMachine.CreateSubKey(_REG_PATH_REMOTE))
					{
						reg.SetValue("Country",cntry);
					}
				}
				catch(UnauthorizedAccessException)
				{
				}
				catch(System.Security.SecurityException)
				{
				}

				return cntry;
			}
			set
			{
				// Takes a display name, not the code that the getter returns.
				this.cmbSelectRegionCombo.Text = value;
			}

		}
		public bool RegionSelectionChanged
		{
			get
			{
				// True once the selection changed after the last DisplayPrefData call or, with the
				// default constructor, after construction.
				return this.New_Region_Selected;
			}
		}
		#region Dispose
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
		#endregion Dispose
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OnlineServicesPreferences));
			this.lnkTermsOfUse = new IXVEVO.CUE.Windows.Controls.LimitedL10N.LinkLabel();
			this.cmbSelectRegionCombo = new IXVEVO.CUE.Windows.Controls.LimitedL10N.ComboBox();
			this.lblOnlineServicesHeading = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this._Title = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
			this.SuspendLayout();
			// 
			// lnkTermsOfUse
			// 
			this.lnkTermsOfUse.Font = ((System.Drawing.Font)(resources.GetObject("lnkTermsOfUse.Font")));
			this.lnkTermsOfUse.Image = null;
			this.lnkTermsOfUse.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("lnkTermsOfUse.LinkArea")));
			this.lnkTermsOfUse.Location = ((System.Drawing.Point)(resources.GetObject("lnkTermsOfUse.Location")));
			this.lnkTermsOfUse.Name = "lnkTermsOfUse";
			this.lnkTermsOfUse.Size = ((System.Drawing.Size)(resources.GetObject("lnkTermsOfUse.Size")));
			this.lnkTermsOfUse.TabIndex = 3;
			this.lnkTermsOfUse.TabStop = true;
			this.lnkTermsOfUse.Text = resources.GetString("lnkTermsOfUse.Text");
			// 
			// cmbSelectRegionCombo
			// 
			this.cmbSelectRegionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSelectRegionCombo.Font = ((System.Drawing.Font)(resources.GetObject("cmbSelectRegionCombo.Font")));
			this.cmbSelectRegionCombo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cmbSelectRegionCombo.ImeMode")));
			this.cmbSelectRegionCombo.ItemHeight = ((int)(resources.GetObject("cmbSelectRegionCombo.ItemHeight")));
			this.cmbSelectRegionCombo.Location = ((System.Drawing.Point)(resources.GetObject("cmbSelectRegionCombo.Location")));
			this.cmbSelectRegionCombo.Name = "cmbSelectRegionCombo";
			this.cmbSelectRegionCombo.Size = ((System.Drawing.Size)(resources.GetObject("cmbSelectRegionCombo.Size")));
			this.cmbSelectRegionCombo.TabIndex = 1;
			this.cmbSelectRegionCombo.Text = resources.GetString("cmbSelectRegionCombo.Text");
			// 
			// lblOnlineServicesHeading
			// 
			this.lblOnlineServicesHeading.Font = ((System.Drawing.Font)(resources.GetObject("lblOnlineServicesHeading.Font")));
			this.lblOnlineServicesHeading.Image = null;
			this.lblOnlineServicesHeading.Location = ((System.Drawing.Point)(resources.GetObject("lblOnlineServicesHeading.Location")));
			this.lblOnlineServicesHeading.Name = "lblOnlineServicesHeading";
			this.lblOnlineServicesHeading.Size = ((System.Drawing.Size)(resources.GetObject("lblOnlineServicesHeading.Size")));
			this.lblOnlineServicesHeading.TabIndex = 0;
			this.lblOnlineServicesHeading.Text = resources.GetString("lblOnlineServicesHeading.Text");
			// 
			// _Title
			// 
			this._Title.Font = ((System.Drawing.Font)(resources.GetObject("_Title.Font")));
			this._Title.Image = null;
			this._Title.Location = ((System.Drawing.Point)(resources.GetObject("_Title.Location")));
			this._Title.Name = "_Title";
			this._Title.Size = ((System.Drawing.Size)(resources.GetObject("_Title.Size")));
			this._Title.TabIndex = 2;
			this._Title.Text = resources.GetString("_Title.Text");
			// 
			// OnlineServicesPreferences
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this._Title);
			this.Controls.Add(this.lblOnlineServicesHeading);
			this.Controls.Add(this.lnkTermsOfUse);
			this.Controls.Add(this.cmbSelectRegionCombo);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "OnlineServicesPreferences";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code

		private void lnkTermsOfUse_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Drawing.Size frmSize=new System.Drawing.Size(600, 500);
			// Shows the terms page in a modal 600 by 500 window titled with the localized terms
			// label; the call blocks until it closes.
			HelpWindow frmHelpWindow=new HelpWindow("http://eshare.photoshare.example/displayPage.asp?file=terms.html",_isResources.StringResourceManager.GetString("Shrek-LabelTOS"),frmSize.Width,frmSize.Height);
			frmHelpWindow.ShowDialog();			
			frmHelpWindow.Dispose();
		}

		private void cmbSelectRegionCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			// Any change, including one made in code, marks the region as changed.
			New_Region_Selected=true;
		}
	}
}
