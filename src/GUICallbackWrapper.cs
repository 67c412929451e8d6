/*
 * Bridges a window message to the GUI state delegate: when the message number equals the stored
 * event, the record at LParam is decoded into PtGuiCallbackData and its fields are passed on. The
 * byte the delegate sets becomes the message result; other messages go to MessageWindow.
 */
using System;

using Microsoft.WindowsCE.Forms;

namespace TfmCENet
{
    /// <summary>
    /// Represents class that provides connection between callback events replicated by TurboCENET
    /// and delegates of GuiStateCallback.
    /// </summary>
	class GUICallbackWrapper : MessageWindow
	{
		private UInt32 nCallbackEvent;
        private PT_GUI_STATE_CALLBACK fctCallback;

        public GUICallbackWrapper(PT_GUI_STATE_CALLBACK callback, UInt32 nEvent)
        {
            fctCallback = callback;
            nCallbackEvent = nEvent;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            if (m.Msg == nCallbackEvent)
            {
                PtGuiCallbackData data = new PtGuiCallbackData();
                data.UnBlit(m.LParam);

                byte response = 0;

                // GetData returns null when the record has no data pointer, so the delegate can
                // receive a null PtData.
                fctCallback(data.dwGuiState, ref response, (PtGuiMsg)data.dwMessage, data.byProgress, data.GetData());

                m.Result = new IntPtr(response);
                
            }
            else
                base.WndProc(ref m);
        }

	}
}
