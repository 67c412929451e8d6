/*
 * Calls the stored PT_WTX_CALLBACK delegate when a window message with the stored event number
 * arrives. Its uint result, cast to int, becomes the message result; other messages take the base
 * MessageWindow path.
 */
using System;

using Microsoft.WindowsCE.Forms;

namespace TfmCENet
{
    class WtxCallbackWrapper : MessageWindow
    {
		private UInt32 nCallbackEvent;
        private PT_WTX_CALLBACK fctCallback;

        public WtxCallbackWrapper(PT_WTX_CALLBACK callback, UInt32 nEvent)
        {
            fctCallback = callback;
            nCallbackEvent = nEvent;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            if (m.Msg == nCallbackEvent)
            {

                uint res = fctCallback();
                m.Result = new IntPtr((int)res);
                
                
            }
            else
                base.WndProc(ref m);
        }
    }
}
