using System;
using System.Windows.Forms;
using GlassLib.Rendering;

#region Purpose and Description - GlassBar.Keyboard.cs
/**
	Keyboard Support
	****************

	The GlassBar class has added features that enable it to receive keyboard focus plus additional 
	navigation and keyboard events.

	Navigation is the process of moving the keyboard's indicator between controls in the display.
	Here is a list of the new features:
		*	GlassBar can get the keyboard focus.
		*	Mouse clicks now trigger the ItemClicked event.
		*	When GlassBar gets the focus:
				*	If DrawFocusRectangle is true, a focus rectangle is drawn on the last 
					item that was clicked. If a keyboard action selected an item, then that item has the
					focus rectangle.
				*	All GlassBarItems with CanFocus=true and the main commandbutton can be selected using
					the Tab, Left and Right keys and clicked using Space and Enter.
		*	When the Tab Key is pressed, the focus follows the order in which the items are shown:
				the GlassBarItems left of the center, the left button, the main button, the right button
				and the GlassBarItems right of the center, skipping those where CanFocus is false.
				This assumes that the specified ShowMainCommandButton and ShowSecondaryCommandButtons
				are enabled.
			When TAB stops on a button or GlassBarItem, the button is selected. Use Space and
			Enter keys to fire the ItemClicked event for that item that is selected.
**/
#endregion

namespace GlassLib
{
	partial class GlassBar
	{
		#region Properties
		/// <summary>
		/// Returns a GlassBarItem object if CanFocus is true and when using the TAB, SPACE and Enter key states
		/// </summary>
		private GlassBarItem GetNextItem(
			int		internalIndex,
			bool	forward)
		{
			// Finds the next focusable item in keyboard order, searching forward or back from
			// internalIndex. 0x7FFF means no current item, so the search starts at the first or
			// last item. A negative index returns null, which ends navigation at the left end.
			if (internalIndex < 0)
			{
				return null;
			}
			// Builds a temporary list of the eligible items and the centre buttons. Index comes
			// from the last layout, and an item that has become ineligible since then drops out
			// of the list, so list positions can lag the Index values and the list is searched
			// by Index alone.
			GlassBarItemCollection coll = new GlassBarItemCollection(null);
			foreach (GlassBarItem item in Items)
			{
				if (item.Eligible)
				{
					coll.Add(item);
				}
			}
			if (ShowMainCommandButton)
			{
				if (ShowSecondaryCommandButtons && m_gbiSecBtnLeft.Eligible)
				{
					coll.Add(m_gbiSecBtnLeft);
				}
				if (m_gbiMainCmd.Eligible)
				{
					coll.Add(m_gbiMainCmd);
				}
				if (ShowSecondaryCommandButtons && m_gbiSecBtnRight.Eligible)
				{
					coll.Add(m_gbiSecBtnRight);
				}
			}
			// The nearest focusable Index at or past internalIndex in the search direction wins;
			// none past the end returns null. Going back, 0x7FFF lies past every Index.
			GlassBarItem found = null;
			if (coll.Count > 0)
			{
				if (forward)
				{
					if (internalIndex == 0x7FFF)
					{
						internalIndex = 0;
					}
					for (int i = 0; i < coll.Count; i++)
					{
						if (coll[i].CanFocus && coll[i].Index >= internalIndex
							&& (found == null || coll[i].Index < found.Index))
						{
							found = coll[i];
						}
					}
				}
				else
				{
					for (int i = coll.Count - 1; i >= 0; i--)
					{
						if (coll[i].CanFocus && coll[i].Index <= internalIndex
							&& (found == null || coll[i].Index > found.Index))
						{
							found = coll[i];
						}
					}
				}
			}
			return found;
		}
		#endregion

		#region Focus Cues Custom Methods
		/// <summary>
		/// Raises the System.Windows.Forms.Control.ChangeUICues event.
		/// </summary>
		protected override void OnChangeUICues(UICuesEventArgs e)
		{
			base.OnChangeUICues(e);
			// Repaint so the focus rectangle follows the new cue setting.
			Invalidate();
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.GotFocus event.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.LostFocus event.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Called in response to the pressing of the TAB or Shift+TAB keys, allowing derived control classes to override the normal handling.
		/// </summary>
		protected override bool ProcessTabKey(bool forward)
		{
			// Moves the keyboard selection one step; a disabled item keeps its state when left.
			// Returning false when no item remains leaves the key unhandled, so focus can move on
			// to the next control.
			if (m_gbiLastCues != null)
			{
				if (m_gbiLastCues.Enabled)
				{
					m_gbiLastCues.CurrentState = DrawState.Normal;
					Invalidate(m_gbiLastCues.ClientRectangle);
				}
				m_gbiLastCues = GetNextItem(m_gbiLastCues.Index + (forward ? 1 : -1), forward);
			}
			else
			{
				m_gbiLastCues = GetNextItem(0x7FFF, forward);
			}
			if (m_gbiLastCues != null)
			{
				m_gbiLastCues.CurrentState = DrawState.Hot;
			}
			return m_gbiLastCues != null;
		}

		/// <summary>
		/// Processes a command key.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Left || keyData == Keys.Right)
			{
				// Left and Right navigate like Shift+Tab and Tab.
				return ProcessTabKey(keyData == Keys.Right);
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.KeyDown event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Only Space or Enter without modifiers counts. m_fHasKeyDown records that the press
			// began here, so a key-up without its key-down here clicks nothing.
			if (e.KeyData == Keys.Space || e.KeyData == Keys.Return)
			{
				if (m_gbiLastCues != null && m_gbiLastCues.Enabled)
				{
					m_gbiLastCues.CurrentState = DrawState.Pushed;
					e.Handled = true;
					m_fHasKeyDown = true;
				}
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.KeyUp event.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyData == Keys.Space || e.KeyData == Keys.Return)
			{
				if (m_fHasKeyDown && m_gbiLastCues != null)
				{
					if (m_gbiLastCues.Enabled)
					{
						m_gbiLastCues.CurrentState = DrawState.Normal;
					}
					// Enabled is checked again around the handler, since the handler may change
					// it.
					if (ItemClicked != null)
					{
						ItemClicked(m_gbiLastCues);
					}
					if (m_gbiLastCues.Enabled)
					{
						m_gbiLastCues.CurrentState = DrawState.Hot;
					}
					e.Handled = true;
				}
				m_fHasKeyDown = false;
			}
			base.OnKeyUp(e);
		}
		#endregion
	}
}
