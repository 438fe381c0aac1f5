/*
 * Wraps the native Bluetooth functions of TELDEVOApi.dll in instance methods. Each method makes
 * one native call and then reads the thread's last Win32 error into m_error. A code other than
 * ERROR_NONE turns the result into -1, or into the string "Error" for the MAC address. Otherwise
 * the native return value passes through. GetLastError reports m_error by name, and every wrapper
 * overwrites it, so it must be read right after the call it concerns.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace AlmeVia
{
		public class BlueTooth
		{
			/// <summary>
			/// SetLastError=true makes the marshaller save the native error code, so
			/// Marshal.GetLastWin32Error can return it after the call; every wrapper's error check
			/// depends on this.
			/// </summary>
			[DllImport("TELDEVOApi.dll", SetLastError=true)]
			static extern int TELDEVOBthEnable();

			[DllImport("TELDEVOApi.dll", SetLastError=true)]
			static extern int TELDEVOBthDisable();

			[DllImport("TELDEVOApi.dll", SetLastError=true)]
			static extern int TELDEVOBthIsEnabled();

			[DllImport("TELDEVOApi.dll", SetLastError=true)]
			static extern int TELDEVOBthReset();

			[DllImport("TELDEVOApi.dll", SetLastError=true)]
			static extern int TELDEVOBthPower(bool onoff);

			[DllImport("TELDEVOApi.dll", SetLastError=true)]
			static extern int TELDEVOBthLED(int state, int mson, int msoff);

			[DllImport("TELDEVOApi.dll", SetLastError=true)]
			static extern unsafe int TELDEVOBthGetMac(byte * MAC);

			/// <summary>
			/// Set after every wrapper call from Marshal.GetLastWin32Error and cast to
			/// TELDEVO_LAST_ERROR, so it describes only the most recent call on this instance.
			/// </summary>
			public TELDEVO_LAST_ERROR m_error;

			public int BthEnable()
			{
				int retval;

				retval = TELDEVOBthEnable();

                // This must directly follow the native call, because any other interop call in
                // between could replace the saved value and m_error would describe the wrong call.
                m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
                if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                    return -1;

				return retval;
			}

			public int BthDisable()
			{
				int retval;

				retval = TELDEVOBthDisable();

                m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
                if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                    return -1;

				return retval;
			}

			public int BthIsEnabled()
			{
				int retval;

				retval = TELDEVOBthIsEnabled();

                m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
                if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                    return -1;

				return retval;
			}

			public int BthReset()
			{
				int retval;

				retval = TELDEVOBthReset();

                m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
                if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                    return -1;

				return retval;
			}

			public int BthPower(bool onoff)
			{
				int retval;

				retval = TELDEVOBthPower(onoff);

                m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
                if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                    return -1;

				return retval;
			}

			public int BthLED(int state, int mson, int msoff)
			{
				int retval;

				retval = TELDEVOBthLED(state, mson, msoff);

                m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
                if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                    return -1;

				return retval;
			}

			/// <summary>
			/// The native return value is ignored, so success depends only on the last-error value.
			/// </summary>
			public unsafe string BthGetMac()
			{
				string macaddress = "";
				// The native call fills this 100-byte buffer. The fixed block pins it so the
				// pointer stays valid even if the garbage collector would otherwise move the
				// array.
				byte[] MacBuff = new byte[100];

				fixed (byte * pMacBuff = &MacBuff[0])
				{
					TELDEVOBthGetMac(pMacBuff);
				}

				m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
				if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
					return "Error";

				// Only the bytes before the first zero become the string. If the buffer holds no
				// zero, all 100 bytes are decoded.
				TELDEVOAsciiToUnicode(ref MacBuff, ref macaddress);
				return macaddress;
			}

			// converts Ascii to Unicode
			private static bool TELDEVOAsciiToUnicode(ref byte[] AsciiStr , ref string UniStr)
			{
				// Scans for the first zero byte to find the string end, with -1 meaning none was
				// found so the full array length is used. For bytes 'A','B',0 the loop stops at
				// count 2 and "AB" is decoded. The method always returns true, and BthGetMac
				// ignores that result.
				int length = -1;
				for (int count=0; count<AsciiStr.Length; count++)
					if (AsciiStr[count]==0)
					{
						length = count;
						break;
					}

				if (length==-1)
					length = AsciiStr.Length;

				UniStr = Encoding.UTF8.GetString(AsciiStr, 0, length);

				return true;
			}


            public string GetLastError()
            {
                return m_error.ToString();
            }
		}
}
