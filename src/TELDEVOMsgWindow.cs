/*
 * Hosts a hidden Windows CE message window that turns two private message numbers into a
 * BarcodeScan event. WndProc raises the event with a new sender object and empty arguments, so
 * handlers receive no message data. Every message, matched or not, then goes on to the base
 * handler.
 */
using System;
using Microsoft.WindowsCE.Forms;

namespace AlmeVia{
    public class TELDEVOMsgWindow : MessageWindow {
        private const int WM_TELDEVO_COPYDATA = 1538;
        private const int WM_TELDEVO_SCAN     = 2459;

        // Create the delegate.
        public delegate void TELDEVOMsgWindowEventHandler(Object sender, EventArgs e);

        // Define the event.
        public event TELDEVOMsgWindowEventHandler BarcodeScan;

        public TELDEVOMsgWindow() {
            IntPtr hwnd = Hwnd;
        }

        public virtual void TELDEVOMsgReturn(int m_curMsg){}

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg) {
            switch(msg.Msg) {
                case WM_TELDEVO_COPYDATA:
                case WM_TELDEVO_SCAN:
                     object sender = new object();
                     EventArgs e = new EventArgs();

                     // The event is null until a handler is attached, and invoking it unchecked
                     // would throw.
                     if(BarcodeScan != null) {
                         BarcodeScan(sender, e);
                     }
                     break;
            }
            base.WndProc(ref msg);
            return;
        }
    }
}
