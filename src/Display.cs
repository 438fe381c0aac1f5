/*
 * Wraps the display, backlight, touch, taskbar, vibration and HX3 mode and LED functions exported
 * by TELDEVOApi.dll behind instance methods. Each method that calls the library follows the same
 * sequence: make the native call, read the thread's last Win32 error into m_error at once, and
 * return DISPLAY_INVALID if that error is not ERROR_NONE. The Get* methods pass a zero-initialised
 * Int32 by reference and return what the native side wrote. Several setters discard the native
 * return value and report only success or failure. m_error is shared by all methods of an instance
 * and overwritten on every call, so GetLastError describes only the most recent one.
 */
using System;
using System.Runtime.InteropServices;

namespace AlmeVia
{
    public class Display
    {
        /// <summary>
        /// Overwritten by every native wrapper below, on success as well as failure, so it reflects
        /// only the last call. As a public field it can also be read directly as the enum instead
        /// of through GetLastError.
        /// </summary>
        public TELDEVO_LAST_ERROR m_error; //holds the last error from various library calls on this class

        // Display types.
        public const int DISPLAY_MONO = 0;
        /// <summary>
        /// These are the values HasColorLCD passes through from the library when no error is
        /// reported; 0 is DISPLAY_MONO.
        /// </summary>
        public const int DISPLAY_COLOR_TRANSFLECT = 1;
        public const int DISPLAY_COLOR_ACTIVE = 2;
        public const int DISPLAY_COLOR_TRANSMISS = 3;

        /// <summary>
        /// Returned by every wrapper in this class when m_error is not ERROR_NONE. A getter reading
        /// of -1 looks the same as a failure, so only m_error tells them apart.
        /// </summary>
        public const int DISPLAY_INVALID = -1;

        /// <summary>
        /// SetLastError=true makes the marshaller save the native error right after the call, which
        /// is what Marshal.GetLastWin32Error reads back. Without it the value read could be stale.
        /// </summary>
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOHasColorLCD();

        /// <summary>
        /// Returns the native flag unchanged on success, e.g. 2 for DISPLAY_COLOR_ACTIVE, or -1 if
        /// the call reported an error.
        /// </summary>
        public int HasColorLCD()
		{
			int flag = TELDEVOHasColorLCD();
			// Read immediately after the native call, before any other interop could replace the
			// saved error. The int is cast to the enum even if it matches no named member.
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
				return DISPLAY_INVALID;			
			else 				
				return flag; 
		}


    
    // showing and hiding the taskbar
    public const int SW_SHOW = 1;
    /// <summary>
    /// Intended arguments for ShowTaskbar. The flag is passed on without checking, so any other
    /// value reaches the library as is.
    /// </summary>
    public const int SW_HIDE = 0;

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOShowTaskbar(int flag);

        /// <summary>
        /// Returns the native result on success. If m_error is set, the result is dropped and -1 is
        /// returned.
        /// </summary>
        public int ShowTaskbar(int flag)
		{
			int iretval = TELDEVOShowTaskbar(flag);
			m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
			if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
				return DISPLAY_INVALID;			
			else 				
				return iretval; 
		}

    // touch screen functions
    // This function sets the mode for the touch and the duration that the touch would be active.
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOSetTouch(int mode, int perm);

        /// <summary>
        /// mode and perm are forwarded untouched, with no range check here, so the library alone
        /// decides which values it accepts.
        /// </summary>
        public int SetTouch(int mode, int perm)
                {
                        int iretval = TELDEVOSetTouch(mode, perm);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return iretval;
                }
    
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOGetContrast(ref Int32 n);

        /// <summary>
        /// The native return value is ignored and success is judged only from the last error. For
        /// example, a failed call that left iretval at 0 still yields -1, not 0.
        /// </summary>
        public Int32 GetContrast()
                {
                        Int32 iretval = 0;
                        TELDEVOGetContrast(ref iretval);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return iretval;
                }

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
                private static extern int TELDEVOSetContrast(int n);
        
                /// <summary>
                /// Returns 0 on success rather than echoing val or the native result. To read the
                /// level back, call GetContrast afterwards.
                /// </summary>
                public int SetContrast(int val)
                {
                        TELDEVOSetContrast(val);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return 0;
                }

    
        //This refers to the Backlight Brightness
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOGetBrightness(ref Int32 n);
        
                /// <summary>
                /// Follows the same pattern as GetContrast: zero-initialised reference argument,
                /// native return ignored, and -1 on any reported error.
                /// </summary>
                public Int32 GetBrightness()
                {
			Int32 iretval = 0;
                        TELDEVOGetBrightness(ref iretval);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return iretval;
                }

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
                private static extern int TELDEVOSetBrightness(int n);
        
                /// <summary>
                /// Returns 0 on success or -1 on error; the native return value is discarded.
                /// </summary>
                public int SetBrightness(int val)
                {
                        TELDEVOSetBrightness(val);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return 0;
                }

        //Sets the Backlight On and Off
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOGetBacklightOn(ref Int32 n);
        
                /// <summary>
                /// Reads the backlight state through the reference argument, whereas IsBacklightOn
                /// reads it from the native return value. Both map a reported error to -1.
                /// </summary>
                public Int32 GetBacklightOn()
                {
                        Int32 iretval = 0;
                        TELDEVOGetBacklightOn(ref iretval);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return iretval;
                }
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
                private static extern int TELDEVOSetBacklightOn(int n);
        
                /// <summary>
                /// Returns 0 on success and -1 on failure, whatever val was.
                /// </summary>
                public int SetBacklightOn(int val)
                {
                        TELDEVOSetBacklightOn(val);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return 0;
                }

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOIsBacklightOn();
        
                public int IsBacklightOn()
                {
                        int iretval = TELDEVOIsBacklightOn();
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return iretval;
                }


        //To set the Display ON and OFF
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOGetDisplayOn(ref Int32 n);
        
                /// <summary>
                /// As with GetBacklightOn, the state arrives through the reference argument;
                /// IsDisplayOn below uses the return value instead.
                /// </summary>
                public Int32 GetDisplayOn()
                {
                        Int32 iretval = 0;
                        TELDEVOGetDisplayOn(ref iretval);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return iretval;
                }

        [DllImport("TELDEVOApi.dll", SetLastError=true)]
                private static extern int TELDEVOSetDisplayOn(int n);
        
                /// <summary>
                /// Returns 0 on success and -1 on failure; the native result is not passed back.
                /// </summary>
                public int SetDisplayOn(int val)
                {
                        TELDEVOSetDisplayOn(val);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return 0;
                }
        
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOIsDisplayOn();
        
                public int IsDisplayOn()
                {
                        int iretval = TELDEVOIsDisplayOn();
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return iretval;
                }

        //Sets the Vibrations ON and OFF
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOSetVibration(int n);
        
                //Returns 1 if the SetVibration was successful
                public int SetVibration(int val)
                {
                        // Unlike the other setters that discard the native result, success here
                        // gives 1 rather than 0. Test for DISPLAY_INVALID to detect failure.
                        TELDEVOSetVibration(val);
                        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
                        if(m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                                return DISPLAY_INVALID;
                        else
                                return 1;
                }


        // HX3xxx specifc features
	//This sets the Mode ON and OFF
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOSetHX3AlphaMode(int n);

        /// <summary>
        /// Returns the native result on success, so its meaning comes from the library; only a
        /// reported error is turned into -1.
        /// </summary>
        public int SetHX3AlphaMode(int val)
        {
            int iretval = TELDEVOSetHX3AlphaMode(val);
            m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
            if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
                return DISPLAY_INVALID;
            else
                return iretval;
        }

        //This Sets the LED ON and OFF
        [DllImport("TELDEVOApi.dll", SetLastError=true)]
        private static extern int TELDEVOSetHX3AlphaLED(int n);
        
        /// <summary>
        /// Declared as Int32 while most other setters use int. Both are System.Int32, so callers
        /// see no difference.
        /// </summary>
        public Int32 SetHX3AlphaLED(int val)
        {
        Int32 iretval = TELDEVOSetHX3AlphaLED(val);
        m_error = (TELDEVO_LAST_ERROR) Marshal.GetLastWin32Error();
        if (m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
            return DISPLAY_INVALID;
        else
            return iretval;
        }

        /// <summary>
        /// Gives the enum member name of the stored error, or its number if the code is no named
        /// member. Before any wrapper has run, it describes the enum's default value.
        /// </summary>
        public string GetLastError()
        {
            return m_error.ToString();
        }
    }
}
