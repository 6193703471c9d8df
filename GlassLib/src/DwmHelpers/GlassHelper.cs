/*
 * Creates one GlassAttributes per window handle on first lookup and returns the same one after
 * that.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GlassLib.Internal;

namespace GlassLib.DwmHelpers
{
    public sealed class GlassHelper
    {
        internal GlassHelper()
        {
            
        }

        Dictionary<IntPtr, GlassAttributes> m_lstAttr = new Dictionary<IntPtr, GlassAttributes>();

        public GlassAttributes this[Form form]
        {
            get
            {
                if (form == null)
                {
                    throw new ArgumentNullException("form");
                }

                // Both indexers share this handle-keyed table, so whichever is used first for a
                // window decides whether the instance knows its Form; one made through the handle
                // indexer never hooks Paint or Resize in Extend.
                if (!this.m_lstAttr.ContainsKey(form.Handle))
                {
                    this.m_lstAttr[form.Handle] = new GlassAttributes(form);
                }

                return this.m_lstAttr[form.Handle];
            }
        }

        public GlassAttributes this[IntPtr hwnd]
        {
            get
            {
                if (hwnd == IntPtr.Zero)
                    throw new ArgumentNullException("hwnd");

                if (!this.m_lstAttr.ContainsKey(hwnd))
                {
                    this.m_lstAttr[hwnd] = new GlassAttributes(hwnd);
                }

                return m_lstAttr[hwnd];
            }
        }
    }
}
