using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace AlmeVia
{
	/// <summary>
	/// Wraps the native audio calls. Every getter and setter reports failure as -1 and records the
	/// reason in m_error, so a caller cannot tell a stored value of -1 from a failure without
	/// checking m_error.
	/// </summary>
	public class Audio
	{
		#region Constants
		/// <summary>
		/// Recording input codes are passed straight to the native set call. They are powers of
		/// two, so they can be OR-ed together, for example MIC1 | LINE = 5.
		/// </summary>
		public const int RECORDIN_NONE = 0;
		public const int RECORDIN_MIC1 = 1;
		public const int RECORDIN_MIC2 = 2;
		public const int RECORDIN_LINE = 4;
		public const int RECORDIN_BLUE = 256;
		#endregion
		#region Variables
		/// <summary>
		/// Overwritten by every call, so it only describes the most recent operation on this
		/// instance.
		/// </summary>
		public TELDEVO_LAST_ERROR m_error;
		#endregion
		#region DllImports
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetGain(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetGain(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetBoost(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetBoost(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetVolume(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetVolume(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetMasterVolume(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetMasterVolume(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetRecordIn(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetRecordIn(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetSidetone(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetSidetone(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadGain();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadVolume();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveGain();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveVolume();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveRecordIn();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadRecordIn();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveSidetone();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadSidetone();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadBoost();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadMasterVolume();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveBoost();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveMasterVolume();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetHeadSet(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetHeadSet(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadHeadSet();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveHeadSet();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOAudioGetHeadSetInt(int *val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSetHeadSetInt(int val);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioLoadHeadSetInt();
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOAudioSaveHeadSetInt();
		#endregion
		#region Methods
		/// <summary>
		/// Returns the gain, or -1 when m_error is not ERROR_NONE. The native return code is ignored,
		/// and only the last-error value decides success.
		/// </summary>
		public unsafe int GetGain()
		{
			int gain;
			// The local sits on the stack, so its address stays valid for the whole native call
			// without pinning.
			int *pGain = &gain;

			// Call the API
			TELDEVOAudioGetGain(pGain);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new gain
			return gain;
		}
		/// <summary>
		/// Returns 0 on success and -1 on failure. Unlike SetHeadSet, the native return value is
		/// discarded.
		/// </summary>
		public int SetGain(int val)
		{
			// Call the API
			TELDEVOAudioSetGain(val);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// return success
			return 0;
		}
		/// <summary>
		/// Same contract as GetGain: the boost value, or -1 when the last-error value is not
		/// ERROR_NONE.
		/// </summary>
		public unsafe int GetBoost()
		{
			int boost;
			int *pBoost = &boost;

			// Call the API
			TELDEVOAudioGetBoost(pBoost);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new boost
			return boost;
		}
		public int SetBoost(int val)
		{
			// Call the API
			TELDEVOAudioSetBoost(val);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// return success
			return 0;
		}
		/// <summary>
		/// Same contract as GetGain: the volume, or -1 on error.
		/// </summary>
		public unsafe int GetVolume()
		{
			int volume;
			int *pVolume = &volume;

			// Call the API
			TELDEVOAudioGetVolume(pVolume);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new volume
			return volume;
		}
		public int SetVolume(int val)
		{
			// Call the API
			TELDEVOAudioSetVolume(val);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// return success
			return 0;
		}
		/// <summary>
		/// Same contract as GetGain: the master volume, or -1 on error.
		/// </summary>
		public unsafe int GetMasterVolume()
		{
			int mvolume;
			int *pMVolume = &mvolume;

			// Call the API
			TELDEVOAudioGetMasterVolume(pMVolume);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new mvolume
			return mvolume;
		}
		public int SetMasterVolume(int val)
		{
			// Call the API
			TELDEVOAudioSetMasterVolume(val);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// return success
			return 0;
		}
		/// <summary>
		/// The result may hold several RECORDIN_ flags OR-ed together. It is -1 on error, and -1
		/// also has every flag bit set, so check m_error before testing flags.
		/// </summary>
		public unsafe int GetRecordIn()
		{
			int recordIn;
			int *pRecordIn = &recordIn;

			// Call the API
			TELDEVOAudioGetRecordIn(pRecordIn);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new recordIn
			return recordIn;
		}
		/// <summary>
		/// The value is passed through unchecked, so any combination of RECORDIN_ flags, or any
		/// other int, reaches the native call.
		/// </summary>
		public int SetRecordIn(int val)
		{
			// Call the API
			TELDEVOAudioSetRecordIn(val);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// return success
			return 0;
		}
		/// <summary>
		/// Same contract as GetGain: the sidetone value, or -1 on error.
		/// </summary>
		public unsafe int GetSidetone()
		{
			int sidetone;
			int *pSidetone = &sidetone;

			// Call the API
			TELDEVOAudioGetSidetone(pSidetone);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new sidetone
			return sidetone;
		}
		public int SetSidetone(int val)
		{
			// Call the API
			TELDEVOAudioSetSidetone(val);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();

			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// return success
			return 0;
		}
		/// <summary>
		/// The Load and Save methods pass the native return code through unchanged on success and
		/// return -1 only when the last-error value signals failure.
		/// </summary>
		public int LoadGain()
		{
			int ret;
			ret = TELDEVOAudioLoadGain();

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
		public int LoadVolume()
		{
			int ret;
			ret = TELDEVOAudioLoadVolume();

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
		public int SaveGain()
		{
			int ret;
			ret = TELDEVOAudioSaveGain();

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
		public int SaveVolume()
		{
			int ret;
			ret = TELDEVOAudioSaveVolume();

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
		public int SaveRecordIn()
		{
			int ret;
			ret = TELDEVOAudioSaveRecordIn();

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
		public int LoadRecordIn()
		{
			int ret;
			ret = TELDEVOAudioLoadRecordIn();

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
		public int SaveSidetone()
		{
			int ret;
			ret = TELDEVOAudioSaveSidetone();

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
		public int LoadSidetone()
		{
			int ret;
			ret = TELDEVOAudioLoadSidetone();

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
		public int LoadBoost()
		{
			int ret;
			ret = TELDEVOAudioLoadBoost();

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
		public int LoadMasterVolume()
		{
			int ret;
			ret = TELDEVOAudioLoadMasterVolume();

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
		public int SaveBoost()
		{
			int ret;
			ret = TELDEVOAudioSaveBoost();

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
		public int SaveMasterVolume()
		{
			int ret;
			ret = TELDEVOAudioSaveMasterVolume();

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
		/// Same contract as GetGain: the headset value, or -1 on error.
		/// </summary>
		public unsafe int GetHeadSet()
		{
			int val;
			int *pVal = &val;

			// Call the API
			TELDEVOAudioGetHeadSet(pVal);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new val
			return val;
		}
		/// <summary>
		/// Unlike the other setters, this returns the native result code on success instead of 0.
		/// </summary>
		public int SetHeadSet(int val)
		{
			int ret;
			ret = TELDEVOAudioSetHeadSet(val);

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
		public int LoadHeadSet()
		{
			int ret;
			ret = TELDEVOAudioLoadHeadSet();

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
		public int SaveHeadSet()
		{
			int ret;
			ret = TELDEVOAudioSaveHeadSet();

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
		/// Same contract as GetGain: the value, or -1 on error.
		/// </summary>
		public unsafe int GetHeadSetInt()
		{
			int val;
			int *pVal = &val;

			// Call the API
			TELDEVOAudioGetHeadSetInt(pVal);

			// Check for errors on the win32 stack
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			
			// Deal with errors
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				// Return error
				return -1;
			}

			// Return the new val
			return val;
		}
		/// <summary>
		/// Returns the native result code on success, like SetHeadSet.
		/// </summary>
		public int SetHeadSetInt(int val)
		{
			int ret;
			ret = TELDEVOAudioSetHeadSetInt(val);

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
		public int LoadHeadSetInt()
		{
			int ret;
			ret = TELDEVOAudioLoadHeadSetInt();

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
		public int SaveHeadSetInt()
		{
			int ret;
			ret = TELDEVOAudioSaveHeadSetInt();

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
		/// The name of the enum member when m_error matches one, otherwise its number as text.
		/// </summary>
		public string GetLastError()
		{
			return m_error.ToString();
		}
		#endregion
	}
}
