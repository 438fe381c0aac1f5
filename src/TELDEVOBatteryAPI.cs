/*
 * Wraps the battery functions of TELDEVOApi.dll: backup charge and discharge control, charging and
 * AC state, voltage, percent, the maHr reading, life and an alarm. Each method calls the native
 * function, stores the thread's last Win32 error in m_error, and returns the raw result without
 * mapping failures to a sentinel. Callers must therefore check m_error or GetLastError after every
 * call. Methods that use reference arguments start them at 0 and ignore the native return value.
 */
using System;
using System.Runtime.InteropServices;


namespace AlmeVia
{
	public class TELDEVOBatteryAPI
	{
		/// <summary>
		/// Unlike in Display, no error is turned into a special return value here. This field,
		/// overwritten on every call, is the only failure signal.
		/// </summary>
		public TELDEVO_LAST_ERROR m_error; //holds the last error from various library calls on this class

		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryChargeBackup();
		
		/// <summary>
		/// Returns the native result as is, even when m_error reports a failure.
		/// </summary>
		public int BatteryChargeBackup()
		{
			int iretval = TELDEVOBatteryChargeBackup();
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return iretval;
		}


		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryDischargeBackup();

		public int BatteryDischargeBackup()
		{
			int iretval = TELDEVOBatteryDischargeBackup();
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return iretval;
		}


		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryIsCharging();

		public int BatteryIsCharging()
		{
			int iretval = TELDEVOBatteryIsCharging();
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return iretval;
		}

		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryIsDischarging();

		public int BatteryIsDischarging()
		{
			int iretval = TELDEVOBatteryIsDischarging();
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return iretval;
		}

		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryIsACPower(ref Int32 status);
		
		/// <summary>
		/// Shares the extern's name but takes no arguments, so the call inside resolves to the
		/// native overload with the ref parameter. It returns the written status, or 0 if nothing
		/// was written.
		/// </summary>
		public int TELDEVOBatteryIsACPower()
		{
			int	intStatus = 0;
			TELDEVOBatteryIsACPower(ref intStatus);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return intStatus;
		}


		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryReadVoltage( ref Int32 vmain, ref Int32 vback);

		/// <summary>
		/// Reads both voltages but keeps only vmain. ReadBackupVoltage makes its own native call,
		/// so readings taken one after the other come from separate calls.
		/// </summary>
		public int ReadMainVoltage()
		{
            int vmain = 0, vback = 0;
			TELDEVOBatteryReadVoltage( ref vmain, ref vback);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return vmain;
		}
		public int ReadBackupVoltage()
		{
			int vmain = 0, vback = 0;
			TELDEVOBatteryReadVoltage(ref vmain, ref vback);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return vback;
		}

		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryReadPercent(ref Int32 vmain, ref Int32 vback);

		/// <summary>
		/// Keeps only vmain from the paired read; ReadBackupPercent repeats the native call to get
		/// vback.
		/// </summary>
		public int ReadMainPercent()
		{
			int vmain = 0, vback = 0;
			TELDEVOBatteryReadPercent(ref vmain, ref vback);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return vmain;
		}
		public int ReadBackupPercent()
		{
			int vmain = 0, vback = 0;
			TELDEVOBatteryReadPercent(ref vmain, ref vback);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return vback;
		}
		

		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryReadmaHr(ref Int32 pmain);

		/// <summary>
		/// Returns 0 when the library leaves the value untouched, which cannot be told apart from a
		/// real 0 without checking m_error.
		/// </summary>
		public int ReadmaHr()
		{
			int vmain = 0;
			TELDEVOBatteryReadmaHr(ref vmain);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return vmain;
		}

		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryLife(ref Int32 vlife);

		public int BatteryLife()
		{
			int vlife = 0;
			TELDEVOBatteryLife(ref vlife);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return vlife;
		}

		[DllImport("TELDEVOApi.dll", SetLastError=true)]  
		private static extern int TELDEVOBatteryAlarm(int state);

		/// <summary>
		/// Always returns 0, even on failure, because the native result is discarded. Only m_error
		/// shows whether the alarm call succeeded.
		/// </summary>
		public int Alarm(int state)
		{
			TELDEVOBatteryAlarm(state);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			return 0;
		}

		/// <summary>
		/// Returns the name of the last stored error as text, so it must be read before the next
		/// call on this instance.
		/// </summary>
		public string GetLastError()
		{
			return m_error.ToString();
		}
	}
}
