/*
 * Turns a window message whose number equals the stored event into a call of the idle delegate,
 * and returns the byte it sets as the message result; other messages take the base MessageWindow
 * path.
 */
using System;

using Microsoft.WindowsCE.Forms;

namespace TfmCENet
{
    class IdleCallbackWrapper : MessageWindow
    {
		private UInt32 nCallbackEvent;
        private PT_IDLE_CALLBACK fctCallback;

        public IdleCallbackWrapper(PT_IDLE_CALLBACK callback, UInt32 nEvent)
        {
            fctCallback = callback;
            nCallbackEvent = nEvent;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            if (m.Msg == nCallbackEvent)
            {

                byte response = 0;
                fctCallback(ref response);

                m.Result = new IntPtr(response);
                
                
            }
            else
                base.WndProc(ref m);
        }
    }
}
