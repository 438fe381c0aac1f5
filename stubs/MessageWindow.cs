// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms, which exists only on
// Windows CE: MessageWindow and Message, as far as AlmeVia uses them. Each window gets its own
// handle, and a message that the device stand-in (libTELDEVOApi.so) posts reaches the WndProc
// of every live window, as a broadcast does on the handheld.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
	public struct Message
	{
		public IntPtr HWnd { get; set; }
		public int Msg { get; set; }
	}

	public class MessageWindow
	{
		private delegate void MessageSink(int msg);

		[DllImport("TELDEVOApi.dll")]
		private static extern void TELDEVOStubSetMessageSink(MessageSink sink);

		// Kept in a static field so that the native side's pointer to it stays valid.
		private static readonly MessageSink sink = Deliver;
		private static readonly List<WeakReference> windows = new List<WeakReference>();
		private static int lastHwnd;
		private readonly IntPtr hwnd;

		static MessageWindow()
		{
			TELDEVOStubSetMessageSink(sink);
		}

		public MessageWindow()
		{
			hwnd = new IntPtr(Interlocked.Increment(ref lastHwnd));
			lock (windows)
				windows.Add(new WeakReference(this));
		}

		public IntPtr Hwnd
		{
			get { return hwnd; }
		}

		protected virtual void WndProc(ref Message m)
		{
		}

		private static void Deliver(int msg)
		{
			List<MessageWindow> live = new List<MessageWindow>();
			lock (windows)
			{
				windows.RemoveAll(w => !w.IsAlive);
				foreach (WeakReference w in windows)
				{
					MessageWindow window = w.Target as MessageWindow;
					if (window != null)
						live.Add(window);
				}
			}
			foreach (MessageWindow window in live)
			{
				Message m = new Message { HWnd = window.hwnd, Msg = msg };
				window.WndProc(ref m);
			}
		}
	}
}
