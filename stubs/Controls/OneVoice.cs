// Stand-in for the host's skinned control set (plain stand-in): buttons, tab, context menu and
// progress bar built on the WinForms controls.
namespace IXVEVO.CUE.Windows.Controls.OneVoice
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public enum CommandButtonStyleEnum
	{
		Default,
		Regular,
		Primary,
		PrimaryStyle,
		Secondary,
		SecondaryStyle,
		OK,
		Orange,
		Back,
		Next,
		Square
	}

	public enum TabButtonStyleEnum
	{
		Grey
	}

	public enum TabStateEnum
	{
		Active,
		Selected
	}

	/// <summary>
	/// A push button; the style only records which look the caller asked for.
	/// </summary>
	public class CommandButton : Button
	{
		private CommandButtonStyleEnum _Style = CommandButtonStyleEnum.Default;

		public CommandButtonStyleEnum CommandButtonStyle
		{
			get
			{
				return _Style;
			}
			set
			{
				_Style = value;
			}
		}
	}

	/// <summary>
	/// A button that shows its image before its text.
	/// </summary>
	public class ToolbarButton : Button
	{
		public ToolbarButton()
		{
			TextImageRelation = TextImageRelation.ImageBeforeText;
		}
	}

	public class DarkGrayToolbarButton : ToolbarButton
	{
		public DarkGrayToolbarButton()
		{
			BackColor = Color.DimGray;
			ForeColor = Color.White;
		}
	}

	/// <summary>
	/// A button of the control area that stays pressed when clicked, releasing the other
	/// buttons of its kind in the same parent.
	/// </summary>
	public class ControlAreaRadioButton : Button
	{
		private bool _Pressed = false;

		public bool Pressed
		{
			get
			{
				return _Pressed;
			}
			set
			{
				_Pressed = value;
				BackColor = _Pressed ? SystemColors.ControlDark : SystemColors.Control;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			if (Parent != null)
			{
				foreach (Control c in Parent.Controls)
				{
					ControlAreaRadioButton other = c as ControlAreaRadioButton;
					if (other != null && other != this && other.Pressed)
					{
						other.Pressed = false;
					}
				}
			}
			Pressed = true;
			base.OnClick(e);
		}
	}

	/// <summary>
	/// A tab header; a selected tab is drawn white, an active one grey.
	/// </summary>
	public class Tab : Label
	{
		private TabButtonStyleEnum _TabButtonStyle = TabButtonStyleEnum.Grey;
		private TabStateEnum _TabState = TabStateEnum.Active;
		private Size _PreviousNeighborOffset = Size.Empty;

		public Tab()
		{
			TextAlign = ContentAlignment.MiddleCenter;
			BorderStyle = BorderStyle.FixedSingle;
			TabState = TabStateEnum.Active;
		}

		public TabButtonStyleEnum TabButtonStyle
		{
			get
			{
				return _TabButtonStyle;
			}
			set
			{
				_TabButtonStyle = value;
			}
		}

		public TabStateEnum TabState
		{
			get
			{
				return _TabState;
			}
			set
			{
				_TabState = value;
				BackColor = (_TabState == TabStateEnum.Selected) ? Color.White : Color.Gainsboro;
			}
		}

		/// <summary>
		/// Overlap with the tab to the left.
		/// </summary>
		public Size PreviousNeighborOffset
		{
			get
			{
				return _PreviousNeighborOffset;
			}
			set
			{
				_PreviousNeighborOffset = value;
			}
		}
	}

	public class OVContextMenu : ContextMenu
	{
	}

	/// <summary>
	/// A progress bar whose position is set through Current.
	/// </summary>
	public class ProgressBar : System.Windows.Forms.ProgressBar
	{
		public int Current
		{
			get
			{
				return Value;
			}
			set
			{
				Value = Math.Max(Minimum, Math.Min(Maximum, value));
			}
		}
	}
}
