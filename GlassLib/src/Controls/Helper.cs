using System.Windows.Forms;

	namespace GlassLib.Controls
	{
		internal static class Helper
		{
			/// <summary>
			/// The search starts at c's parent, so c itself is never returned, even when it is a
			/// Form.
			/// </summary>
			public static Form GetParentForm(Control c)
			{
				// Holds the form.
				Form fParent = null;

				// Get parent form parent control.
				while ((c = c.Parent) != null)
				{
					// Form?
					if ((fParent = (c as Form)) != null)
						// Got.
						return fParent;
				}

				// No parent form parent control found.
				return null;
      }
		}
	}
