using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace AlmeVia
{
	/// <summary>
	/// Wraps the native keyboard-layout and card-slot calls, with the same -1 and m_error
	/// convention as Audio.
	/// </summary>
	public class Hardware
	{
		#region Variables
		public TELDEVO_LAST_ERROR m_error;
		#endregion
		#region DllImports
		// Keyboard imports
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOKeyboardGetLayout(int* n);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOKeyboardSetLayout(int n);
		// PCMCIA imports
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOPcmciaHasCard(int slot, int *status);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOPcmciaDisableSlot(int n);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOPcmciaEnableSlot(int n);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOPcmciaWriteProtect(int slot, int val);
		#endregion
		#region Methods
		// Keyboard Methods

		public unsafe int GetDisplayOn()
		{
			int ret;
			int *pRet = &ret;

			// This reads the keyboard layout despite the method name, and it returns the layout
			// number or -1.
			TELDEVOKeyboardGetLayout(pRet);
			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new ret
			return ret;
		}
		/// <summary>
		/// On success this returns the requested layout value, not a native status, so a requested
		/// value of -1 cannot be told apart from failure.
		/// </summary>
		public int KeyboardSetLayout(int val)
		{
			TELDEVOKeyboardSetLayout(val);
			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new ret
			return val;
		}

		// PCMCIA Methods
		public unsafe int PcmciaHasCard(SLOT_TYPE slot)
		{
			int status;
			int *pStatus = &status;

			TELDEVOPcmciaHasCard((int)slot,pStatus);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the card status
			return status;
		}
		/// <summary>
		/// The slot enum is cast to int, so its numeric values must match what the native library
		/// expects.
		/// </summary>
		public int PcmciaDisableSlot(SLOT_TYPE slot)
		{
			int ret = TELDEVOPcmciaDisableSlot((int)slot);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return success
			return ret;
		}
		public int PcmciaEnableSlot(SLOT_TYPE slot)
		{
			int ret = TELDEVOPcmciaEnableSlot((int)slot);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return success
			return ret;
		}
		/// <summary>
		/// Protect is passed through unchecked, and the method returns the native result code or
		/// -1.
		/// </summary>
		public int PcmciaWriteProtect(SLOT_TYPE slot, int Protect)
		{
			int ret = TELDEVOPcmciaWriteProtect((int)slot,Protect);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return success
			return ret;
		}
		public string GetLastError()
		{
			return m_error.ToString();
		}
		#endregion
	}
}
