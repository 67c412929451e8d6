// Stand-in for the device framework's Microsoft.WindowsCE.Forms: MessageWindow and Message, with
// only the members that TfmCENet calls. There are no window messages here, so Hwnd is a native
// function pointer, intptr_t (*)(uint32_t msg, intptr_t wParam, intptr_t lParam): calling it
// builds a Message, runs WndProc and returns m.Result.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public int Msg;
        public IntPtr LParam;
        public IntPtr Result;
    }

    public class MessageWindow
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr WindowProc(uint msg, IntPtr wParam, IntPtr lParam);

        // Kept in a field so that the delegate behind Hwnd lives as long as the window.
        private readonly WindowProc proc;

        public MessageWindow()
        {
            proc = Receive;
            Hwnd = Marshal.GetFunctionPointerForDelegate(proc);
        }

        public IntPtr Hwnd { get; private set; }

        private IntPtr Receive(uint msg, IntPtr wParam, IntPtr lParam)
        {
            Message m = new Message { Msg = (int)msg, LParam = lParam };
            WndProc(ref m);
            return m.Result;
        }

        protected virtual void WndProc(ref Message m)
        {
        }
    }
}
