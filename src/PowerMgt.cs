/*
 * Exposes the native power-manager functions of TELDEVOApi.dll as instance methods. These cover
 * mode switches, display and backlight states, timeouts kept as a battery value and an AC value,
 * primary-event values, and calls that force a primary event. Every wrapper except GetLastError
 * makes one native call, stores Marshal.GetLastWin32Error in m_error, and returns -1 when that
 * code is not ERROR_NONE. On success, some setters return a fixed 0 and drop the native result,
 * while the others pass it through. The getters return a value the native side wrote through a
 * pointer. GetLastError turns the stored code into text and only describes the most recent wrapper
 * call.
 */
using System.Runtime.InteropServices;

namespace AlmeVia
{
    public class PowerMgt
    {
        /// <summary>
        /// As with every import here, SetLastError=true tells the marshaller to save the native
        /// error code so that GetLastWin32Error returns it after the call.
        /// </summary>
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrEnable();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrToNormal();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrAlwaysOn();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrDisplayNormal();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrDisplayOn();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrBacklightNormal();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrBacklightOn();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrLoopTime(int val);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrPrimaryEvents(int val);

        /// <summary>
        /// The getter imports take int pointers as out-parameters. The wrappers pass addresses of
        /// local ints, which live on the stack and so need no fixed block, unlike the byte array in
        /// BlueTooth.BthGetMac.
        /// </summary>
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern unsafe int TELDEVOPowerMgrGetPrimaryEvents(int* n);

        /// <summary>
        /// The timeout setters take the battery value first and the AC value second, the same order
        /// in which the matching getters receive their two pointers.
        /// </summary>
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrBacklightTimeout(int valbatt, int valac);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern unsafe int TELDEVOPowerMgrGetBacklightTimeout(int* valbatt, int* valac);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrBacklightPrimaryEvents(int val);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern unsafe int TELDEVOPowerMgrGetBacklightPrimaryEvents(int* n);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrDisplayTimeout(int valbatt, int valac);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern unsafe int TELDEVOPowerMgrGetDisplayTimeout(int* valbatt, int* valac);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrDisplayPrimaryEvents(int val);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern unsafe int TELDEVOPowerMgrGetDisplayPrimaryEvents(int* n);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrSuspendTimeout(int valbatt, int valac);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern unsafe int TELDEVOPowerMgrGetSuspendTimeout(int* valbatt, int* valac);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOPowerMgrSuspendPrimaryEvents(int val);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern unsafe int TELDEVOPowerMgrGetSuspendPrimaryEvents(int* n);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForcePowerKeyPrimaryEvent();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceKeyPrimaryEvent();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceTouchPrimaryEvent();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForcePCMCIAPrimaryEvent();

        /// <summary>
        /// These variants take an int onoff flag that the wrappers pass on unchanged with no range
        /// check, so any int reaches the native side.
        /// </summary>
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceCOM1PrimaryEvent(int onoff);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceCOM2PrimaryEvent(int onoff);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceCOM3PrimaryEvent(int onoff);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceUSBPrimaryEvent(int onoff);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceScanPrimaryEvent(int onoff);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceDockedPrimaryEvent(int onoff);

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceUserPrimaryEvent();

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        static extern int TELDEVOForceSystemPrimaryEvent();

        /// <summary>
        /// Holds the error code of the most recent wrapper call on this instance, cast to
        /// TELDEVO_LAST_ERROR. Each checked call overwrites it, success or not. It is public, so
        /// callers can also read or change it directly.
        /// </summary>
        public TELDEVO_LAST_ERROR m_error;


        /// <summary>
        /// Returns 0 on success whatever TELDEVOPowerMgrEnable returned, because only the
        /// last-error value decides success. The mode, display, backlight, loop-time and
        /// SetPrimaryEvents wrappers and the BacklightTimeout and DisplayTimeout setters behave the
        /// same way.
        /// </summary>
        public int PowerMgrEnable()
        {
            TELDEVOPowerMgrEnable();

            // This must follow the native call directly, because another interop call in between
            // could overwrite the saved last-error value and m_error would describe the wrong
            // call.
            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        public int PowerMgrToNormal()
        {
            TELDEVOPowerMgrToNormal();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        public int PowerMgrAlwaysOn()
        {
            TELDEVOPowerMgrAlwaysOn();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        public int DisplayNormal()
        {
            TELDEVOPowerMgrDisplayNormal();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        public int DisplayOn()
        {
            TELDEVOPowerMgrDisplayOn();
                    
            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        public int BacklightNormal()
        {
            TELDEVOPowerMgrBacklightNormal();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        public int BacklightOn()
        {
            TELDEVOPowerMgrBacklightOn();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        /// <summary>
        /// val goes to the native side unchanged, and its unit and range are not checked here.
        /// </summary>
        public int LoopTime(int val)
        {
            TELDEVOPowerMgrLoopTime(val);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        public int SetPrimaryEvents(int val)
        {
            TELDEVOPowerMgrPrimaryEvents(val);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        /// <summary>
        /// The native call writes the value into data through pData, and a failed call returns -1
        /// instead. A stored value of -1 and a failure therefore look alike, and only GetLastError
        /// or m_error tells them apart.
        /// </summary>
        public unsafe int GetPrimaryEvents()
        {
            int data;
            int * pData = &data;

            TELDEVOPowerMgrGetPrimaryEvents(pData);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return data;
        }

        /// <summary>
        /// Both timeouts are set in one call, and this class has no setter for just one. To change
        /// only one, read the other with its getter and pass it back unchanged.
        /// </summary>
        public int BacklightTimeout(int valbatt, int valac)
        {
            TELDEVOPowerMgrBacklightTimeout(valbatt, valac);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        /// <summary>
        /// Reads both backlight timeouts in one native call but returns only the battery value.
        /// GetACBacklightTimeout repeats the same call for the AC value, so getting both takes two
        /// native calls.
        /// </summary>
        public unsafe int GetBatteryBacklightTimeout()
        {
            int valbatt;
            int * valb = &valbatt;
            int valac;
            int * vala = &valac;

            TELDEVOPowerMgrGetBacklightTimeout(valb, vala);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return valbatt;
        }

        /// <summary>
        /// Makes the same native call as GetBatteryBacklightTimeout but returns valac, the second
        /// out-parameter, and discards the battery value.
        /// </summary>
        public unsafe int GetACBacklightTimeout()
        {
            int valbatt;
            int* valb = &valbatt;
            int valac;
            int *vala = &valac;

            TELDEVOPowerMgrGetBacklightTimeout(valb, vala);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return valac;
        }

        /// <summary>
        /// Unlike SetPrimaryEvents, this passes the native return value through on success rather
        /// than returning 0, and -1 still means an error code was recorded. The display and suspend
        /// event setters, SuspendTimeout and all Force methods follow this same pattern.
        /// </summary>
        public int BacklightPrimaryEvents(int Events)
        {
            int retval;
            retval = TELDEVOPowerMgrBacklightPrimaryEvents(Events);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        public unsafe int GetBacklightPrimaryEvents()
        {
            int data;
            int * pData = &data;

            TELDEVOPowerMgrGetBacklightPrimaryEvents(pData);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return data;
        }

        /// <summary>
        /// Returns 0 on success like BacklightTimeout, whereas SuspendTimeout passes on the native
        /// result. A caller testing for 0 gets different meanings from these setters.
        /// </summary>
        public int DisplayTimeout(int valbatt, int valac)
        {
            TELDEVOPowerMgrDisplayTimeout(valbatt, valac);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return 0;
        }

        /// <summary>
        /// One native call fills both locals and only valbatt is returned. GetACDisplayTimeout
        /// makes its own call to return valac.
        /// </summary>
        public unsafe int GetBatteryDisplayTimeout()
        {
            int valbatt;
            int * valb = &valbatt;
            int valac;
            int * vala = &valac;

            TELDEVOPowerMgrGetDisplayTimeout(valb, vala);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return valbatt;
        }

        public unsafe int GetACDisplayTimeout()
        {
            int valbatt;
            int * valb = &valbatt;
            int valac;
            int * vala = &valac;

            TELDEVOPowerMgrGetDisplayTimeout(valb, vala);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return valac;
        }

        /// <summary>
        /// Events is passed through unchanged, and the result is the native return value or -1 when
        /// an error code was recorded.
        /// </summary>
        public int DisplayPrimaryEvents(int Events)
        {
            int retval;
            retval = TELDEVOPowerMgrDisplayPrimaryEvents(Events);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        /// <summary>
        /// Reads the display event value through a pointer to the local data, and returns -1 when
        /// the last-error value is not ERROR_NONE.
        /// </summary>
        public unsafe int GetDisplayPrimaryEvents()
        {
            int data;
            int * pData = &data;

            TELDEVOPowerMgrGetDisplayPrimaryEvents(pData);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return data;
        }

        /// <summary>
        /// If the native call returns 5 and the error is ERROR_NONE, the method returns 5. If any
        /// other error code was recorded, it returns -1 even though 5 came back.
        /// </summary>
        public int SuspendTimeout(int valbatt, int valac)
        {
            int retval;
            retval = TELDEVOPowerMgrSuspendTimeout(valbatt, valac);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        /// <summary>
        /// Returns the battery half of the suspend timeout pair, while GetACSuspendTimeout makes
        /// the same call and returns the AC half.
        /// </summary>
        public unsafe int GetBatterySuspendTimeout()
        {
            int valbatt;
            int * valb = &valbatt;
            int valac;
            int * vala = &valac;

            TELDEVOPowerMgrGetSuspendTimeout(valb, vala);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return valbatt;
        }

        public unsafe int GetACSuspendTimeout()
        {
            int valbatt;
            int * valb = &valbatt;
            int valac;
            int * vala = &valac;

            TELDEVOPowerMgrGetSuspendTimeout(valb, vala);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return valac;
        }

        public int SuspendPrimaryEvents(int Events)
        {
            int retval;
            retval = TELDEVOPowerMgrSuspendPrimaryEvents(Events);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        /// <summary>
        /// Reads the suspend event value through a pointer to the local data, with -1 on error as
        /// in the other getters.
        /// </summary>
        public unsafe int GetSuspendPrimaryEvents()
        {
            int data;
            int * pData = &data;

            TELDEVOPowerMgrGetSuspendPrimaryEvents(pData);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return data;
        }

        /// <summary>
        /// Calls TELDEVOForcePowerKeyPrimaryEvent with no arguments and returns its result, or -1
        /// when an error code was recorded.
        /// </summary>
        public int ForcePowerKeyPrimaryEvent()
        {
            int retval;
            retval = TELDEVOForcePowerKeyPrimaryEvent();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;
            
            return retval;
        }

        public int ForceKeyPrimaryEvent()
        {
            int retval;
            retval = TELDEVOForceKeyPrimaryEvent();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;
                    
            return retval;
        }

        public int ForceTouchPrimaryEvent()
        {
            int retval;
            retval = TELDEVOForceTouchPrimaryEvent();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
                    }

        public int ForcePCMCIAPrimaryEvent()
        {
            int retval;
            retval = TELDEVOForcePCMCIAPrimaryEvent();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        /// <summary>
        /// onoff is an int here, not a bool as in BlueTooth.BthPower, so it crosses as a 4-byte
        /// integer whose values only the native side interprets.
        /// </summary>
        public int ForceCOM1PrimaryEvent(int onoff)
        {
            int retval;
            retval = TELDEVOForceCOM1PrimaryEvent(onoff);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        public int ForceCOM2PrimaryEvent(int onoff)
        {
            int retval;
            retval = TELDEVOForceCOM2PrimaryEvent(onoff);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        public int ForceCOM3PrimaryEvent(int onoff)
        {
            int retval;
            retval = TELDEVOForceCOM3PrimaryEvent(onoff);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        public int ForceUSBPrimaryEvent(int onoff)
        {
            int retval;
            retval = TELDEVOForceUSBPrimaryEvent(onoff);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        public int ForceScanPrimaryEvent(int onoff)
        {
            int retval;
            retval = TELDEVOForceScanPrimaryEvent(onoff);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        public int ForceDockedPrimaryEvent(int onoff)
        {
            int retval;
            retval = TELDEVOForceDockedPrimaryEvent(onoff);

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
                    }

        public int ForceUserPrimaryEvent()
        {
            int retval;
            retval = TELDEVOForceUserPrimaryEvent();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        public int ForceSystemPrimaryEvent()
        {
            int retval;
            retval = TELDEVOForceSystemPrimaryEvent();

            m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return -1;

            return retval;
        }

        // returns the type of last error
        public string GetLastError()
        {
            // ToString gives the enum member's name, or the number itself when the code matches no
            // named member. Before any checked call has run, it shows the enum's default value.
            return m_error.ToString();
        }


    }

}
