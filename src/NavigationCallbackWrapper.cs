/*
 * Bridges a window message to the navigation delegate: when the message number equals the stored
 * event, the record at LParam is read into a new PtNavigationData. The delegate receives that
 * object, and the byte it sets becomes the message result.
 */
using System;

using Microsoft.WindowsCE.Forms;

namespace TfmCENet
{
    /// <summary>
    /// Represents class that provides connection between callback events replicated by TurboCENET
    /// and delegates of NavigationCallback.
    /// </summary>
	class NavigationCallbackWrapper : MessageWindow
	{
		private UInt32 nCallbackEvent;
        private PT_NAVIGATION_CALLBACK fctCallback;

        public NavigationCallbackWrapper(PT_NAVIGATION_CALLBACK callback, UInt32 nEvent)
        {
            fctCallback = callback;
            nCallbackEvent = nEvent;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            if (m.Msg == nCallbackEvent)
            {
                PtNavigationData navData = new PtNavigationData();
                navData.UnBlit(m.LParam);
                // Response starts at 0, so a delegate that leaves it unchanged yields a zero
                // message result.
                byte response = 0;

                fctCallback(navData, ref response);

                m.Result = new IntPtr(response);
                
            }
            else
                base.WndProc(ref m);
        }

	}
}
