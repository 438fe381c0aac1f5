/*
 * Wraps the native boot, turbo and internal-drive functions of TELDEVOApi.dll. SetTurbo, IsTurboOn
 * and HasInternalDrive store the last Win32 error in m_error and return -1 on error, otherwise the
 * native result. WarmBoot and ColdBoot drop the native result and leave m_error unchanged.
 */
using System.Runtime.InteropServices;

namespace AlmeVia
{
	public class TELDEVOSystem
	{
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOBoot();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOBootClear();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOTurboOn();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOTurboOff();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOIsTurboOn();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOHasInternalDrive();

		public TELDEVO_LAST_ERROR m_error;

		/// <summary>
		/// m_error is not updated here, so GetLastError after WarmBoot or ColdBoot still reports
		/// the previous checked call.
		/// </summary>
		public void WarmBoot()
		{
			TELDEVOBoot();
		}

		public void ColdBoot()
		{
			TELDEVOBootClear();
		}

		/// <summary>
		/// true selects TELDEVOTurboOn and false selects TELDEVOTurboOff; both paths share the same error
		/// check.
		/// </summary>
		public int SetTurbo(bool offon)
		{
			int retval;

			if (offon)
			{
				retval = TELDEVOTurboOn();
			}
			else
			{
				retval = TELDEVOTurboOff();
				
			}

			// This is read right after whichever branch ran, so it reflects TELDEVOTurboOn or
			// TELDEVOTurboOff, never both.
			m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
			if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
				return -1;

			return retval;
		}

		/// <summary>
		/// Returns the native result, or -1 when an error code was recorded.
		/// </summary>
		public int IsTurboOn()
		{
			int retval;
			retval = TELDEVOIsTurboOn();

			m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
			if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
				return -1;

			return retval;
		}

		public int HasInternalDrive()
		{
			int retval;
			retval = TELDEVOHasInternalDrive();

			m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
			if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
				return -1;

			return retval;
		}

        public string GetLastError()
        {
            return m_error.ToString();
        }

	}
}
