/*
 * Keeps a process-wide list of e-mail addresses, mirrored to an XML file, and offers controls that
 * use it while recipients are typed. The cache handler is static: XmlFileName must be set first,
 * then LoadFromXML replaces the list from the file, UpdateCache adds comma-separated addresses the
 * user entered, and SaveToXML appends to the file every cached address not yet stored there. The
 * autofill list box reads that same static list each time DisplayMatchingList is called, filters
 * it by the fragment after the last comma, and positions itself under the text box. A wrapper puts
 * a text box inside a panel and re-raises its events with itself as sender. A preferences control
 * shows two check boxes whose state can be read from a configuration document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Resources;
using System.Text;


namespace IXVEVO.CUE.Gallery.InstantShare
{
    #region EmailAddList
	public sealed class EmailAddressCacheHandler
	{
        /// <summary>
        /// Shared by every caller, including EmailAutoFill. It stays null until LoadFromXML runs.
        /// Until then, UpdateCache and DisplayMatchingList throw inside their own try blocks and
        /// only trace.
        /// </summary>
        public static ArrayList _EmailList;
        
        /// <summary>
        /// Path used by both LoadFromXML and SaveToXML. It is read afresh on every call, so
        /// changing it between a load and a save writes the cache into a different file.
        /// </summary>
        private static string _XmlFile;
       
        
        // This is a static class. No object applies
        private EmailAddressCacheHandler()
        {
            
        }

        public static string XmlFileName
        {
            get { return _XmlFile; }
            set { _XmlFile = value; }
        }

        /// <summary>
        /// Loads In-Memory data structure of EmailAddress from the emailaddress.xml file
        /// If the file does not exist the function returns false
        /// and leaves the In-Memory structure empty
        /// </summary>
        /// <returns>true if the file was loaded, otherwise false</returns>
        public static bool LoadFromXML ()
        {
            XmlDocument doc = new XmlDocument();
            // Without a resolver the document does not fetch external DTDs or entities that the
            // file refers to.
            doc.XmlResolver = null;
            //Create a new email Address Arraylist
            _EmailList = new ArrayList();
            // The list has already been replaced before the file is touched. A missing or
            // unparsable file therefore leaves the cache empty rather than keeping earlier
            // entries.
            bool bRetVal = false;

            try
            {
                
                if (File.Exists(_XmlFile))
                {
                    doc.Load(_XmlFile);

                    XmlNodeList EmailAddList;
                    XmlNode node = doc.DocumentElement;

                    // Picks up EmailAddress elements at any depth under the root, in document
                    // order. Duplicates in the file become separate list entries.
                    EmailAddList = node.SelectNodes("descendant::EmailAddress");
                    
                    //Read the nodes and add the email address to the Arraylist
                    foreach (XmlNode nodeEmail in EmailAddList)
                    {
                        _EmailList.Add(nodeEmail.InnerText);
                    }

                    bRetVal = true;
                }
                else
                {
                    //If the file doesn't exist, the _EmailList stays empty
                    bRetVal = false;
                }
            }
            catch (XmlException XmlEx)
            {
                Trace.WriteLine("Exception in EmailAddressCacheHandler.LoadFromXML : " + XmlEx.Message);
                bRetVal = false;
            }
            catch(Exception ex)
            {
                // Any other failure, such as an I/O or access error while loading, is only traced,
                // and the caller sees false.
                Trace.WriteLine("Exception in EmailAddressCacheHandler.LoadFromXML : " + ex.Message);
                bRetVal = false;
            }
            finally
            {
                doc = null;
            }

            return bRetVal;
        }

        /// <summary>
        /// Compare new e-mail address with the existing in-memory structure
        /// since google does not provide User's e-email address & 
        /// if newly entered e-mail address does not exist in the in-memory structure
        /// add it, else ignore
        /// </summary>
        /// <param name="emailAddress">New comma separated email addresses as string</param>
        /// <returns>false on exception, otherwise true</returns>
        public static bool UpdateCache(string emailAddress)
        {
            bool bRetVal = false;
            string[] emailAddList = emailAddress.Split(',');

            // An empty string returns true without touching the list or requiring it to exist.
            if (emailAddress.Length == 0) return true;
            try
            {
                //Take a character search in the list
                foreach (string newRecipientEmailAddress in emailAddList)
                {
                    if (_EmailList.Contains(newRecipientEmailAddress) == false)
                    {
                        if (newRecipientEmailAddress.Length > 0)
                        {
                            _EmailList.Add(newRecipientEmailAddress);
                        }
                    }
                }

                //Successesfully we are adding
                bRetVal = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception in EmailAddressCacheHandler.UpdateCache : " + ex.Message);
                bRetVal = false;
            }
            finally
            {
                emailAddList = null;
            }

            //return retVal
            return bRetVal;
        }

        /// <summary>
        /// Merges the in-memory list into the file. Entries already on disk stay, and each cached
        /// address not found there is appended, so nothing is ever removed from the file. Any
        /// exception is traced and gives false.
        /// </summary>
        public static bool SaveToXML ()
        {

            string strEntry = "";
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            ArrayList alreadySavedEntries = new ArrayList();
            bool bRetVal = false;

            try
            {
                //Load XmlDocument
                if (File.Exists(_XmlFile))
                {
                    doc.Load(_XmlFile);
                }
                else
                {
                    // A missing file is first created holding only an empty root element. Load and
                    // DocumentElement below then always have a root to append to.
                    FileStream stream = File.Create(_XmlFile);
                    UTF8Encoding encoding = new System.Text.UTF8Encoding();
                    String sXml = "<EmailAddressList></EmailAddressList>";
                    Byte[] data = encoding.GetBytes(sXml);
                    stream.Write(data, 0, (data.Length));
                    stream.Close();

                    doc.Load(_XmlFile);
                }

                XmlNodeList list;
                XmlNode node = doc.DocumentElement;

                list = node.SelectNodes("descendant::EmailAddress");

                //Read the saved email address and compare, put it into arraylist
                foreach (XmlNode nodeEmail in list)
                {
                    // Entries already on disk are collected trimmed so that each cached address
                    // can be compared against them by its trimmed text.
                    alreadySavedEntries.Add(nodeEmail.InnerText.Trim());
                }

                //take all the entries in InMemory EmailAddress structure
                foreach (string emailAdd in _EmailList)
                {
                    //taking care of white space: addresses are stored and compared trimmed
                    if ((alreadySavedEntries.Contains(emailAdd.Trim()) == false) && emailAdd.Length > 0)
                    {
                        // Escape turns characters such as < and & into entities, so the fragment's
                        // InnerXml parses as exactly one EmailAddress element holding the trimmed
                        // address.
                        strEntry = "<EmailAddress>" + System.Security.SecurityElement.Escape(emailAdd.Trim()) + "</EmailAddress>";
                        XmlDocumentFragment docFrag = doc.CreateDocumentFragment();
                        docFrag.InnerXml = strEntry;
                        doc.DocumentElement.AppendChild(docFrag);
                    }
                }

                //flush the data to file
                doc.Save(_XmlFile);

                bRetVal = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception in EmailAddressCacheHandler.UpdateCache : " + ex.Message);
                bRetVal = false;
            }
            finally
            {
                alreadySavedEntries = null;
                doc = null;
            }

            //return retVal
            return bRetVal;

        }
    }
    #endregion

    #region EmailAddressControl

    /// <summary>
    /// Class which wraps up the Email Address Text Box for displaying in any dynamically.
    /// </summary>
    public class EmailAddress
    {
        /// <summary>
        /// Fallback width used when the constructor receives zero or less. The height and the
        /// top-left position are always applied.
        /// </summary>
        private const int iEmailAddressTextBoxWidth = 390;
        private const int iEmailAddressTextBoxHeight = 22;
        private const int iEmailAddressTextBoxX = 0;
        private const int iEmailAddressTextBoxY = 0;

        /// <summary>
        /// Public so callers can reach both controls directly. The panel is what a form adds, and
        /// the text box sits inside it.
        /// </summary>
        public IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox txtCrtDestEmailAdd1;
        public IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel frmEmailAddrPanel;

        #region Public Events

        /// <summary>
        /// Event EmailLostFocus : happens when Email  Textbox control lost focus.
        /// </summary>
        public event EventHandler EmailLostFocus;

        /// <summary>
        /// Event EmailTextChanged : happens when Email TextBox control text changed.
        /// </summary>
        public event EventHandler EmailTextChanged;

        /// <summary>
        /// Event EmailKeyDown : happens when Email TextBox control has a key down event.
        /// </summary>
        public event KeyEventHandler EmailKeyDown;

        /// <summary>
        /// Event EmailKeyPress : happens when Email TextBox control has a key Press event.
        /// </summary>
        public event KeyPressEventHandler EmailKeyPress;

        #endregion


        /// <summary>
        /// Constructor which creates an Email Address  Textbox and puts the textbox in panel.
        /// </summary>
        public EmailAddress(int EmailAddressTextboxWidth)
        {
            // Panel and text box always get the same width: 0 gives both 390 pixels and 300 gives
            // both 300. Both anchor left, right and top, so they stretch with their parent.
            frmEmailAddrPanel = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Panel();
            this.txtCrtDestEmailAdd1 = new IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox( );

            this.frmEmailAddrPanel.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            if ( EmailAddressTextboxWidth > 0 )
            {
                this.frmEmailAddrPanel.Width = EmailAddressTextboxWidth;
            }
            else
            {
                this.frmEmailAddrPanel.Width = EmailAddress.iEmailAddressTextBoxWidth;
            }
            this.frmEmailAddrPanel.Height = EmailAddress.iEmailAddressTextBoxHeight;

            this.txtCrtDestEmailAdd1.Location = new System.Drawing.Point( EmailAddress.iEmailAddressTextBoxX, EmailAddress.iEmailAddressTextBoxY);
            this.txtCrtDestEmailAdd1.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            if ( EmailAddressTextboxWidth > 0 )
            {
                this.txtCrtDestEmailAdd1.Width = EmailAddressTextboxWidth;
            }
            else
            {
                this.txtCrtDestEmailAdd1.Width = EmailAddress.iEmailAddressTextBoxWidth;
            }
            this.txtCrtDestEmailAdd1.Height = EmailAddress.iEmailAddressTextBoxHeight;
            this.txtCrtDestEmailAdd1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            // The handlers below re-raise each event with this wrapper as sender instead of the
            // text box, so subscribers see the EmailAddress object.
            this.txtCrtDestEmailAdd1.TextChanged += new EventHandler( this.txtCrtDestEmailAdd1_TextChanged );
            this.txtCrtDestEmailAdd1.LostFocus += new EventHandler(this.txtCrtDestEmailAdd1_LostFocus);
            this.txtCrtDestEmailAdd1.KeyDown += new KeyEventHandler( this.txtCrtDestEmailAdd1_KeyDown );
            this.txtCrtDestEmailAdd1.KeyPress += new KeyPressEventHandler( this.txtCrtDestEmailAdd1_KeyPress );

            SessionObject objSession = SessionObject.Instance( );
			// The font comes from the shared session instance and replaces whatever font the text
			// box had after construction.
			txtCrtDestEmailAdd1.Font = objSession._LOCFont;

            this.frmEmailAddrPanel.Controls.Add(this.txtCrtDestEmailAdd1);
            
        }

        /// <summary>
        /// Property EmailAddressText : Gets/Sets the text in the Email Address Textbox.
        /// </summary>
        public string EmailAddressText
        {
            get { return txtCrtDestEmailAdd1.Text; }

            set { txtCrtDestEmailAdd1.Text = value; }
        }

        /// <summary>
        /// Event handler fired when TextBox text changes.
        /// </summary>
        private void txtCrtDestEmailAdd1_TextChanged( object sender, EventArgs e )
        {
            // The null check skips raising the event when nobody has subscribed; the other
            // handlers follow the same pattern.
            if ( this.EmailTextChanged != null )
            {
                this.EmailTextChanged( this, e );
            }
        }

        /// <summary>
        /// Event handler fired when TextBox KeyDown.
        /// </summary>
        private void txtCrtDestEmailAdd1_KeyDown(object sender, KeyEventArgs e)
        {
            if ( this.EmailKeyDown != null)
            {
                this.EmailKeyDown ( this, e);
            }
        }

        /// <summary>
        /// Event handler fired when TextBox KeyPress
        /// </summary>
        private void txtCrtDestEmailAdd1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ( this.EmailKeyPress != null)
            {
                this.EmailKeyPress ( this, e);
            }
        }

        /// <summary>
        /// Event handler fired when TextBox lost focus
        /// </summary>
        private void txtCrtDestEmailAdd1_LostFocus(object sender, EventArgs e)
        {
            if ( this.EmailLostFocus != null )
            {
                this.EmailLostFocus( this, e );
            }
        }

    }

    /// <summary>
    /// Class which contains colletion of email address controls
    /// </summary>
    public class EmailAddressesList : System.Collections.CollectionBase
    {
        /// <summary>
        /// Adds a new email address control into the collection.
        /// </summary>
        /// <param name="email">New email address to be added.</param>
        public void Add ( EmailAddress email )
        {
            // Only EmailAddress objects can enter through this method, which is why the indexer
            // casts without checking. An index out of range throws from the underlying list.
            base.List.Add ( email );
        }

        
        /// <summary>
        /// Gets EmailAddress at the specified index.
        /// </summary>
        /// <param name="index">Index in the collection.</param>
        public EmailAddress this [ int index ]
        {
            get { return ( EmailAddress ) base.List[index]; }
        }

    }

    #endregion

    #region EmailAutoFill Control

    /// <summary>
    /// Class EmailautoFill is a list Control for the Email Addresses
    /// </summary>
    public class EmailAutoFill : IXVEVO.CUE.Windows.Controls.LimitedL10N.ListBox, IMessageFilter
    {
        #region Constant Declarations
        /// <summary>
        /// Row height in pixels used to size the list. At most seven rows are shown; beyond that
        /// the height stops growing.
        /// </summary>
        private const int HeightOfSingleItem = 18;
        private const int MaximumItemToShow = 7;
        /// <summary>
        /// Windows messages for left, right and middle mouse button presses, checked in
        /// PreFilterMessage.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_MBUTTONDOWN = 0x0207;
        #endregion

        #region Private Declarations
        private bool _IsSelecting;
        private bool _IsMouseOnTop;
        private bool _IsMultipleEmailIdsAllowed;
        /// <summary>
        /// Set by DisplayMatchingList and read-only to callers. It is zero when there is no
        /// fragment to match.
        /// </summary>
        private int _InsertAt;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox _EmailAddTextBox;
        #endregion

        #region Constructor
        public EmailAutoFill()
        {
            // Registers with the application message loop, so PreFilterMessage sees mouse presses
            // sent to any window of the application, not only to this list.
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Removes the message filter, so a disposed list no longer sees mouse presses.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Application.RemoveMessageFilter(this);
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Stores the TextBox for Email Addresses
        /// </summary>
        public IXVEVO.CUE.Windows.Controls.LimitedL10N.TextBox EmailField
        {
            set { _EmailAddTextBox = value; }
            get { return _EmailAddTextBox; }
        }

        /// <summary>
        /// Set to true when the user is selecting an email from the window.
        /// This is to intermediate the selection from the list
        /// </summary>
        public bool IsSelecting
        {
            // While true, DisplayMatchingList returns at once without touching the items or
            // visibility, so text changes made meanwhile do not rebuild the list.
            set { _IsSelecting = value; }
            get { return _IsSelecting; }
        }

        /// <summary>
        /// Is set to true when the user is on the EmailAutoFill Control, so that
        /// it wont be hidden.
        /// </summary>
        public bool IsMouseOnTop
        {
            // Checked by PreFilterMessage. While true, a mouse press anywhere leaves the list
            // visible.
            set { _IsMouseOnTop = value; }
            get { return _IsMouseOnTop; }
        }

        /// <summary>
        /// Is set to true when multiple Email addresses are allowed in the given Email
        /// Textbox.
        /// </summary>
        public bool IsMultipleEmailIdsAllowed
        {
            // When false, any comma in the field turns matching off and the list hides.
            set { _IsMultipleEmailIdsAllowed = value; }
            get { return _IsMultipleEmailIdsAllowed; }
        }

        /// <summary>
        /// The position in the TextBox where the corresponding email ID should be placed. 
        /// When we search for the matching Mail Id we remove any unnecessary text in 
        /// the EmailField TextBox. So we store the place where the Id should be placed.
        /// This data will be used in case the EmailAutoFill Control is included 
        /// for multiple Email Input on the same form.
        /// </summary>
        public int InsertAt
        {
            get { return _InsertAt; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Filters Message for Various Events and if the Events Occur outside the Control 
        /// makes the Control Hidden.
        /// </summary>
        /// <param name="aMessage"></param>
        /// <returns></returns>
        public bool PreFilterMessage(ref Message aMessage)
        {
            // Any button press, whether inside or outside this list, hides it unless IsMouseOnTop
            // is set. Returning false lets the message continue to its target, so the click still
            // takes effect.
            if (aMessage.Msg == WM_LBUTTONDOWN | aMessage.Msg == WM_RBUTTONDOWN | aMessage.Msg == WM_MBUTTONDOWN)
            {
                if (!_IsMouseOnTop)
                {
                    //Making the List Box Hidden whenever any Mouse Event Occur other than on List Box
                    this.Visible = false;
                }
            }
            return false;
        }

        /// <summary>
        /// Displays the Matching list with the email ids in the Cache, when the user types
        /// text in the email textbox.
        /// </summary>
        public void DisplayMatchingList()
        {
            string emailTobeSearched = "";
            int MatchIndex = 0;
            string maxEmailText = "";
            int maxEmailCount = 0;
            string text = "";	//Text to be searched for

            // EmailField must be set before this is called. Items are rebuilt from the shared
            // cache on every call.
            if (!_IsSelecting)
            {
                if (EmailField.Text.Length < 1)
                {
                    //If the user has erased all the text.
                    this.Visible = false;
                    return;
                }

                try
                {
                    //Clear All Items in the ListBox Control
                    this.Items.Clear();

                    // The fragment is recomputed for each cached address, although it depends only
                    // on the field text. With an empty cache the loop body never runs, so the list
                    // hides through the no-match branch instead.
                    foreach (string emailStr in EmailAddressCacheHandler._EmailList)
                    {
                        int commaPos = EmailField.Text.LastIndexOf(",");
                        if (commaPos == -1)
                        {
                            //When there is no comma in the text
                            emailTobeSearched = EmailField.Text;
                            text = EmailField.Text.Trim();
                        }
                        else if (_IsMultipleEmailIdsAllowed)
                        {
                            //Seperate the listed email ids in the textbox and search the 
                            //last id, which is what the user is typing now.
                            emailTobeSearched = GetEmailFieldToSearch(EmailField.Text);
                            commaPos = emailTobeSearched.LastIndexOf(",");
                            text = emailTobeSearched.Substring(commaPos + 1).Trim();
                        }
                        else
                        {
                            //Since user has already pasted a valid email ID, no need to provide Matching List.
                            text = "";
                        }

                        if (text.Length < 1)
                        {
                            this.Visible = false;
                            _InsertAt = 0;
                            return;
                        }
                        else
                        {
                            _InsertAt = emailTobeSearched.Length - text.Length + 1;
                        }

                        //Search at the start of the Email ID
                        MatchIndex = emailStr.Length >= text.Length ? emailStr.IndexOf(text, 0, text.Length) : -1;

                        if (MatchIndex != -1)
                        {
                            //Email ID in the Cache is added to the ListBox
                            this.Items.Add(emailStr);

                            // maxEmailCount always equals Items.Count here. The longest matching
                            // address decides the list width.
                            maxEmailCount++;
                            if (emailStr.Length > maxEmailText.Length)
                            {
                                maxEmailText = emailStr;
                            }
                        }
                    }
                    if (this.Items.Count > 0)
                    {
                        Graphics g = Graphics.FromHwnd(EmailField.Handle);
                        // prefixSize measures the typed text before the fragment, wherever the
                        // caret is; longestMatchSize measures the longest match.
                        SizeF prefixSize = g.MeasureString(emailTobeSearched.Substring(0, emailTobeSearched.Length - text.Length),
                                                           EmailField.Font);
                        SizeF longestMatchSize = g.MeasureString(maxEmailText.Substring(0, maxEmailText.Length),
                                                            EmailField.Font);
                        g.Dispose();

                        // Example: 3 matches give a height of 54 pixels and a width of the longest
                        // text plus 25, capped at the field width. 10 matches give 7 rows, 126
                        // pixels, and the text width plus 40 with no cap.
                        if (maxEmailCount <= MaximumItemToShow)
                        {
                            this.Height = HeightOfSingleItem * maxEmailCount;
                            if (((int)longestMatchSize.Width + 25) >= EmailField.Width)
                                this.Width = EmailField.Width;
                            else
                                this.Width = (int)longestMatchSize.Width + 25;	//For mail icon
                        }
                        else
                        {
                            this.Height = HeightOfSingleItem * MaximumItemToShow;
                            this.Width = (int)longestMatchSize.Width + 40;	//For mail icon and scroll bar
                        }

                        // If the list fits when placed at the caret, it starts under the typed
                        // prefix, pulled left by 7 percent of that prefix width: a 100-pixel
                        // prefix puts it at field Left plus 93. Otherwise its right edge lines up
                        // with the field's right edge.
                        if (EmailField.Left + (int)prefixSize.Width + (int)longestMatchSize.Width < EmailField.Right)
                        {
                            this.Left = EmailField.Left + (int)prefixSize.Width - (int)prefixSize.Width * 7 / 100;
                        }
                        else
                        {
                            this.Left = EmailField.Right - this.Width;
                        }
                        // Left and Top are in the field's parent coordinates, so the list must
                        // share that parent to appear directly below the field.
                        this.Top = EmailField.Top + EmailField.Height;
                        // Sorting is switched on after the items are added, so the row selected
                        // next is the alphabetically first match, not the first cache entry.
                        this.Sorted = true;
                        this.SelectedIndex = 0;
                        this.BringToFront();
                        this.Visible = true;
                    }
                    else
                    {
                        //Hides EmailAddress ListBox if no item matching found to be displayed.
                        this.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only traced. Items and visibility stay as they were when the
                    // exception occurred.
                    Trace.WriteLine("Exception in EmailAutoFill.DisplayMatchingList : " + ex.Message);

                }
            }
        }

        /// <summary>
        /// Splits the Email Address and takes the last one on the Email Address List.
        /// </summary>
        /// <param name="emailAddList">Email Address List</param>
        /// <returns></returns>
        private string GetEmailFieldToSearch(string emailAddList)
        {
            string returnstr = "";
            for (int i = 0; i < emailAddList.Length - 2; i++)
            {
                if ((emailAddList.Substring(i, 1) == ",") && (emailAddList.Substring(i + 2, 1) == ","))
                {
                    returnstr = emailAddList.Substring(0, i + 2);
                }
            }
            if (returnstr.Length == 0)
            {
                returnstr = emailAddList.Trim();
            }

            return returnstr;
        }
        #endregion

        #region Initialize Components
        private void InitializeComponent()
        {
            this.Visible = false;
        }
        #endregion
    }

    #endregion

    #region Email Prefs
    /// <summary>
    /// User control which displays the email format preferences.
    /// </summary>
    public class EmailFormatPreferences : System.Windows.Forms.UserControl
	{

        #region Constructor

        /// <summary>
        /// Designer defaults leave JPEG checked and the confirmation unchecked. SetupUI must follow
        /// InitializeComponent because it writes into the controls that method creates.
        /// </summary>
        public EmailFormatPreferences()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            SetupUI();
		}
		
        
        /// <summary>
        /// This is an oveloaded constructor of this Preference Control and is used to display the 
        /// data stored in the xml in the control.
        /// </summary>
        public EmailFormatPreferences(XmlDocument xmlDoc)
        {
            //
            // This call is required by the Windows.Forms Designer.
            //
            InitializeComponent();

            SetupUI();

            //Display the data in the Preferneces Control
            if (xmlDoc != null)
            {
                // A null document keeps the designer defaults.
                DisplayPrefData(xmlDoc);
            }
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Sets-up the user interface of the Email Format Control which 
        /// displays the email format options
        /// </summary>
        private void SetupUI()
        {
            // Replaces the designer texts with strings from the resource object. A key the
            // resource manager does not find yields null text.
            _Title.Text = _isResources.StringResourceManager.GetString("Shrek-PrefEmailFormat");
            chkJPEG.Text = _isResources.StringResourceManager.GetString("PrefJPEGCheckbox");
            chkConfirmDialog.Text = _isResources.StringResourceManager.GetString("Shrek-LabelConfirmDialog");
        }

        private void DisplayPrefData(XmlDocument xmlConfig)
        {
            // Only the first Preferences element under an instantShareConfig element, at any
            // depth, is read. If none exists, both boxes keep their current state.
            XmlNode root = xmlConfig.SelectSingleNode("descendant::instantShareConfig/Preferences");

            if (root != null)
            {
                XmlNodeList list;
                list = root.ChildNodes;

                foreach (XmlNode node in list)
                {
                    switch (node.Name)
                    {
                        case "ConvertToJPEGFormat":
                            {

                                // Comparison ignores case, so "True" or "TRUE" checks the box, and
                                // any other text, including an empty element, clears it. Unknown
                                // elements are ignored, and when an element repeats the last one
                                // wins.
                                if (String.Compare(node.InnerText, "true",true) == 0)
                                {
                                    chkJPEG.Checked = true;
                                }
                                else
                                {
                                    chkJPEG.Checked = false;
                                }
                                break;
                            }
                        case "DisplayEmailConfirmation":
                            {
                                if (String.Compare(node.InnerText, "true",true) == 0)
                                {
                                    chkConfirmDialog.Checked = true;
                                }
                                else
                                {
                                    chkConfirmDialog.Checked = false;
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }

        #endregion


        #region Properties

        /// <summary>
        ///     Content type is always text/html
        /// </summary>
        public bool HTMLorTEXT
        {
            // Has no setter and no backing control; it returns true on every call.
            get
            {
                return(true);
            }
        }

        /// <summary>
        ///     If checkbox is checked, embed JPEG images. Otherwise embed images in their original format.
        /// </summary>
        public bool JPEG
        {
            get
            {
                return(chkJPEG.Checked);
            }
            set
            {
                chkJPEG.Checked = value;
            }
        }

        /// <summary>
        ///     If checkbox is checked, display confirmation dialog prior to sending email. Otherwise go directly to Google to
        ///     send email.
        /// </summary>
        public bool CONFIRM
        {
            get
            {
                return(chkConfirmDialog.Checked);
            }
            set
            {
                chkConfirmDialog.Checked = value;
            }
        }
        #endregion

        #region Private Data
        /// <summary>
        /// Field initializers run before the constructor body, so this object already exists when
        /// SetupUI uses it.
        /// </summary>
        private IXVEVO.CUE.Gallery.InstantShareResources.Resources _isResources = new IXVEVO.CUE.Gallery.InstantShareResources.Resources();
		#endregion


		#region Designer Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases the designer container only on explicit disposal, then lets the base class
            // dispose the child controls.
            if( disposing && components != null )
            {
                components.Dispose();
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EmailFormatPreferences));
            this._Title = new IXVEVO.CUE.Windows.Controls.LimitedL10N.Label();
            this.chkJPEG = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
            this.chkConfirmDialog = new IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox();
            this.SuspendLayout();
            // 
            // _Title
            // 
            this._Title.Font = ((System.Drawing.Font)(resources.GetObject("_Title.Font")));
            this._Title.Image = null;
            this._Title.Location = ((System.Drawing.Point)(resources.GetObject("_Title.Location")));
            this._Title.Name = "_Title";
            this._Title.Size = ((System.Drawing.Size)(resources.GetObject("_Title.Size")));
            this._Title.TabIndex = 1;
            this._Title.Text = resources.GetString("_Title.Text");
            // 
            // chkJPEG
            // 
            this.chkJPEG.BackColor = System.Drawing.SystemColors.Window;
            this.chkJPEG.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkJPEG.Checked = true;
            this.chkJPEG.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkJPEG.Font = ((System.Drawing.Font)(resources.GetObject("chkJPEG.Font")));
            this.chkJPEG.Image = null;
            this.chkJPEG.Location = ((System.Drawing.Point)(resources.GetObject("chkJPEG.Location")));
            this.chkJPEG.Name = "chkJPEG";
            this.chkJPEG.Size = ((System.Drawing.Size)(resources.GetObject("chkJPEG.Size")));
            this.chkJPEG.TabIndex = 2;
            this.chkJPEG.Text = resources.GetString("chkJPEG.Text");
            this.chkJPEG.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkConfirmDialog
            // 
            this.chkConfirmDialog.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkConfirmDialog.Font = ((System.Drawing.Font)(resources.GetObject("chkConfirmDialog.Font")));
            this.chkConfirmDialog.Image = null;
            this.chkConfirmDialog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkConfirmDialog.Location = ((System.Drawing.Point)(resources.GetObject("chkConfirmDialog.Location")));
            this.chkConfirmDialog.Name = "chkConfirmDialog";
            this.chkConfirmDialog.Size = ((System.Drawing.Size)(resources.GetObject("chkConfirmDialog.Size")));
            this.chkConfirmDialog.TabIndex = 3;
            this.chkConfirmDialog.Text = resources.GetString("chkConfirmDialog.Text");
            this.chkConfirmDialog.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EmailFormatPreferences
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.chkConfirmDialog);
            this.Controls.Add(this.chkJPEG);
            this.Controls.Add(this._Title);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "EmailFormatPreferences";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }
        #endregion
	
        
        #endregion

        #region Controls
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.Label _Title;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox chkJPEG;
        private IXVEVO.CUE.Windows.Controls.LimitedL10N.CheckBox chkConfirmDialog;
        private System.ComponentModel.Container components = null;

		#endregion

    }
    #endregion
}
