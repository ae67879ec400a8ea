// Stand-in for the gallery host's photo tray control (plain stand-in): the photos the user has picked in the
// gallery, shown as thumbnails. The host fills it with Add; picking a photo in it makes that the current item;
// dragging one out drops its file path.
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using IXVEVO.CUE.Gallery.Asset;

namespace IXVEVO.CUE.Gallery.Framework.Tray
{
	/// <summary>
	/// The host's tray. Items keep the order in which they were added. FirstItem/NextItem walk them with
	/// a cursor of their own; CurrentItem is the item last added or picked. While the tray state is set
	/// (SetTrayState(true)) the tray is locked and the user cannot pick or remove items; dragging stays.
	/// </summary>
	public class ItemTray : UserControl
	{
		#region Events
		public delegate void TrayItemHandler(object sender, TrayEventArgs e);

		public class TrayEventArgs : EventArgs
		{
			private AssetBase _Item;

			public TrayEventArgs(AssetBase item)
			{
				_Item = item;
			}

			public AssetBase Item
			{
				get { return _Item; }
			}
		}

		public event TrayItemHandler NewItemSelected;
		public event TrayItemHandler ItemAdded;
		public event TrayItemHandler ItemRemoved;
		#endregion

		private const int _ThumbnailSize = 160;
		private const int _IconSize = 64;

		private ArrayList _Items = new ArrayList();
		private int _Cursor = -1;
		private AssetBase _CurrentItem = null;
		private bool _TrayState = false;
		private ListView _ListView;
		private ImageList _ImageList;

		public ItemTray()
		{
			_ImageList = new ImageList();
			_ImageList.ImageSize = new Size(_IconSize, _IconSize);
			_ImageList.ColorDepth = ColorDepth.Depth24Bit;

			_ListView = new ListView();
			_ListView.Dock = DockStyle.Fill;
			_ListView.View = View.LargeIcon;
			_ListView.MultiSelect = false;
			_ListView.HideSelection = false;
			_ListView.LargeImageList = _ImageList;
			_ListView.SelectedIndexChanged += new EventHandler(_ListView_SelectedIndexChanged);
			_ListView.KeyDown += new KeyEventHandler(_ListView_KeyDown);
			_ListView.Click += new EventHandler(_ListView_Click);
			_ListView.ItemDrag += new ItemDragEventHandler(_ListView_ItemDrag);
			Controls.Add(_ListView);
		}

		#region Filling by the host
		/// <summary>
		/// The host puts the photo file at path into the tray: the item is added with its thumbnail
		/// (none when the file is no picture), becomes the current item, and ItemAdded then
		/// NewItemSelected are raised.
		/// </summary>
		public void Add(string path)
		{
			Trace.WriteLine("ItemTray:  Add " + path);
			AssetThumbnail thumbnail = AssetThumbnail.FromFile(path, _ThumbnailSize, _ThumbnailSize);
			AssetBase item = new AssetBase(path, thumbnail);
			_Items.Add(item);

			ListViewItem listItem = new ListViewItem(System.IO.Path.GetFileName(path));
			listItem.Tag = item;
			listItem.ImageIndex = -1;
			if (thumbnail != null)
			{
				_ImageList.Images.Add(IconOf(thumbnail));
				listItem.ImageIndex = _ImageList.Images.Count - 1;
			}
			_ListView.Items.Add(listItem);

			_CurrentItem = item;
			if (ItemAdded != null)
			{
				ItemAdded(this, new TrayEventArgs(item));
			}
			if (NewItemSelected != null)
			{
				NewItemSelected(this, new TrayEventArgs(item));
			}
		}

		private static Image IconOf(AssetThumbnail thumbnail)
		{
			Bitmap icon = new Bitmap(_IconSize, _IconSize);
			using (Image image = thumbnail.ToImage())
			using (Graphics g = Graphics.FromImage(icon))
			{
				double scale = Math.Min((double)_IconSize / image.Width, (double)_IconSize / image.Height);
				int w = (int)(image.Width * scale);
				int h = (int)(image.Height * scale);
				g.DrawImage(image, (_IconSize - w) / 2, (_IconSize - h) / 2, w, h);
			}
			return icon;
		}
		#endregion

		#region Items
		public AssetBase FirstItem()
		{
			_Cursor = 0;
			return ItemAtCursor();
		}

		public AssetBase NextItem()
		{
			if (_Cursor < _Items.Count)
			{
				_Cursor++;
			}
			return ItemAtCursor();
		}

		private AssetBase ItemAtCursor()
		{
			if (_Cursor >= 0 && _Cursor < _Items.Count)
			{
				return (AssetBase)_Items[_Cursor];
			}
			return null;
		}

		public AssetBase CurrentItem()
		{
			return _CurrentItem;
		}

		public AssetList AllItems()
		{
			return new AssetList(_Items);
		}

		public int Count
		{
			get { return _Items.Count; }
		}
		#endregion

		#region State
		public bool GetTrayState()
		{
			return _TrayState;
		}

		public void SetTrayState(bool state)
		{
			Trace.WriteLine("ItemTray:  SetTrayState " + state);
			_TrayState = state;
		}

		public void SetTrayVisibility(bool visible)
		{
			Trace.WriteLine("ItemTray:  SetTrayVisibility " + visible);
			Visible = visible;
		}
		#endregion

		#region User actions
		// Picking a photo makes it the current item.
		private void _ListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_TrayState || _ListView.SelectedItems.Count == 0)
			{
				return;
			}
			_CurrentItem = (AssetBase)_ListView.SelectedItems[0].Tag;
			if (NewItemSelected != null)
			{
				NewItemSelected(this, new TrayEventArgs(_CurrentItem));
			}
		}

		// Delete takes the picked photo out of the tray.
		private void _ListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (_TrayState || e.KeyCode != Keys.Delete || _ListView.SelectedItems.Count == 0)
			{
				return;
			}
			ListViewItem listItem = _ListView.SelectedItems[0];
			AssetBase item = (AssetBase)listItem.Tag;
			_ListView.Items.Remove(listItem);
			_Items.Remove(item);
			if (_CurrentItem == item)
			{
				_CurrentItem = null;
			}
			if (ItemRemoved != null)
			{
				ItemRemoved(this, new TrayEventArgs(item));
			}
		}

		private void _ListView_Click(object sender, EventArgs e)
		{
			OnClick(e);
		}

		// Dragging a photo out of the tray hands on its file path, as a file drop.
		private void _ListView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			AssetBase item = (AssetBase)((ListViewItem)e.Item).Tag;
			DataObject data = new DataObject(DataFormats.FileDrop, new string[] { item.PathName });
			_ListView.DoDragDrop(data, DragDropEffects.Copy);
		}
		#endregion
	}
}
