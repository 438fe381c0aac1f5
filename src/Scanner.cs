/*
 * Wraps the native TELDEVOApi.dll barcode scanner interface for managed callers and relays scan
 * notifications as a .NET event. Most public methods call one native function and pass its return
 * value through CheckResult. CheckResult reads the last Win32 error into the shared m_error field
 * and turns any non-zero error into -1, and GetLastError then reports that field by name. Methods
 * that exchange text convert strings to UTF-8 byte arrays or fixed-layout char buffers and pin
 * them for the call. Code ID and symbology settings are also written under
 * HKLM\Software\TELDEVO\Scanner, and the scanner is reset afterwards. The constructor wires a
 * message window's BarcodeScan notifications to ScanMess, which forwards them to this class's
 * subscribers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace AlmeVia
{
	public class Scanner
	{
		/// <summary>
		/// The WM_TELDEVO_ values are window message numbers used for scanner notifications.
		/// </summary>
		public const int WM_TELDEVO_SCANERR = 1537;

		public const int WM_TELDEVO_SCANFULL = 1538;

		public const int WM_TELDEVO_SCANOFFSET = 2459;

		/// <summary>
		/// Status codes 0-4 have the same values as the ScanStatus members, so a GetStatus result
		/// other than the -1 from CheckResult can be cast to ScanStatus.
		/// </summary>
		public const int SCAN_COMPLETE = 0;

		public const int SCAN_SCANNING = 1;

		public const int SCAN_NOSCAN = 2;

		public const int SCAN_ERROR = 3;

		public const int SCAN_BUSY = 4;

		/// <summary>
		/// Port codes 0-6 equal the COMPort members in the same order.
		/// </summary>
		public const int SCANPORT_DISABLED = 0;

		public const int SCANPORT_COM1 = 1;

		public const int SCANPORT_COM2 = 2;

		public const int SCANPORT_COM3 = 3;

		public const int SCANPORT_INTERNAL = 4;

		public const int SCANPORT_RFID = 5;

		public const int SCANPORT_BLUETOOTH = 6;

		/// <summary>
		/// Every import sets SetLastError, so the runtime saves the native error code right after
		/// the call for CheckResult and GetData to read.
		/// </summary>
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOHasIntScanner();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOHasIntRFID();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerDisable();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerEnable();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerInputDisable();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerInputEnable();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerReset();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerForcePower(int port, int val);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerForceScan();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerStart();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerStop();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerGetStatus();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerGetData(byte* buf, int* BufferLen);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerPutData(byte* buf, int* buflen);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerPowerOn();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerPowerOff();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerKeysOff();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerKeysOn();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerKeyStatus();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerAttachPort(int port, int val);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSetKey(int port, int val);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSetSerial(int port, int baud, int data, int parity, int stop);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSetPower(int port, int val);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerStripLead(bool bEnable, int Cnt);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerStripTrail(bool bEnable, int Cnt);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerCtrlCodeOff();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerCtrlCodeOn();

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerPrefix(bool bEnable, int Mode, byte* Prefix, int Cnt, byte* PrefixText);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerSuffix(bool bEnable, int Mode, byte* Suffix, int Cnt, byte* SuffixText);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerOption(int nOption, int nCode, int nCodeEx, bool bEnable);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerHasOption(int nOption, int* nCode, int* nCodeEx);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerIsOptionEnabled(int nOption, int nCode, int nCodeEx);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerGetParam(int parm, int* value, int flags);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSetParam(int parm, int value, int flags);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSymStripLead(string symb, bool bEnable, int count);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSymStripTrail(string symb, bool bEnable, int count);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerSymPrefix(string symb, bool bEnable, byte* prefix);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerSymSuffix(string symb, bool bEnable, byte* suffix);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSymEnable(string symb, bool bEnable);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerSymIsEnabled(string symb, bool* bEnable);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerSymGetConfig(char* dat);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern unsafe int TELDEVOScannerSymSetConfig(char* dat);

		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		private static extern int TELDEVOScannerSymRemove(string symb);

		/// <summary>
		/// Subscribers receive only the sender of the message-window event. Add and remove lock on
		/// this instance through MethodImplOptions.Synchronized, so concurrent subscriptions do not
		/// lose delegates.
		/// </summary>
		public event Scanner.ScannerEventHandler BarcodeScan
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.barcodeScanHandler = (Scanner.ScannerEventHandler)Delegate.Combine(this.barcodeScanHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.barcodeScanHandler = (Scanner.ScannerEventHandler)Delegate.Remove(this.barcodeScanHandler, value);
			}
		}

		/// <summary>
		/// Holds the error from the most recent call that went through CheckResult or GetData.
		/// There is one field for the whole instance, so each such call overwrites it.
		/// </summary>
		public TELDEVO_LAST_ERROR m_error;

		private TELDEVOMsgWindow ScanMsg = new TELDEVOMsgWindow();

		private Scanner.ScannerEventHandler barcodeScanHandler;

		/// <summary>
		/// Its BarcodeScan event feeds this class's event. It is created at field initialization,
		/// so the constructor body can subscribe to it.
		/// </summary>
		private TELDEVOMsgWindow msgWnd = new TELDEVOMsgWindow();

		public readonly int nMaxScanDataLen = 128;

		public enum COMPort
		{
			SCANPORT_DISABLED,
			SCANPORT_COM1,
			SCANPORT_COM2,
			SCANPORT_COM3,
			SCANPORT_INTERNAL,
			SCANPORT_RFID,
			SCANPORT_BLUETOOTH
		}

		public enum ScanStatus
		{
			SCAN_COMPLETE,
			SCAN_SCANNING,
			SCAN_NOSCAN,
			SCAN_ERROR,
			SCAN_BUSY
		}

		public enum ScanKey
		{
			/// <summary>
			/// Numbering starts at 1, so SCANKEYRIGHT is 2.
			/// </summary>
			SCANKEYLEFT = 1,
			SCANKEYRIGHT
		}

		public enum ScanPort
		{
			WEDGEPORT1 = 1,
			WEDGEPORT2
		}

		public enum CODE_ID
		{
			ID_NONE,
			ID_AIM,
			ID_SYMBOL,
			ID_CUSTOM,
			ID_HHP
		}

		/// <summary>
		/// Settings for one symbology. SymGetConfig and SymSetConfig map these fields onto a
		/// 200-char buffer, and SymSetMultiConfig writes them as registry values under a key named
		/// after Name.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class SCAN_SYMBOLOGY
		{
			/// <summary>
			/// Defaults are codenab 1, lengths 1 to 9999, stripid 1, empty name, prefix and suffix,
			/// and every other field 0.
			/// </summary>
			public SCAN_SYMBOLOGY()
			{
				this.Name = "";
				this.codenab = 1U;
				this.minlen = 1U;
				this.maxlen = 9999U;
				this.striplead = 0U;
				this.leadval = 0U;
				this.striptrail = 0U;
				this.trailval = 0U;
				this.stripid = 1U;
				this.useprefix = 0U;
				this.usesuffix = 0U;
				this.prefix = "";
				this.suffix = "";
			}

			public string Name;

			public uint codenab;

			public uint minlen;

			public uint maxlen;

			public uint striplead;

			public uint leadval;

			public uint striptrail;

			public uint trailval;

			public uint stripid;

			public uint useprefix;

			public uint usesuffix;

			public string prefix;

			public string suffix;
		}

		public delegate void ScannerEventHandler(object sender);

		public Scanner()
		{
			// Without this subscription, scans raised by the message window would never reach
			// BarcodeScan subscribers.
			this.msgWnd.BarcodeScan += this.ScanMess;
		}

		/// <summary>
		/// Drops the EventArgs and passes only sender on; when nobody has subscribed, the
		/// notification is ignored.
		/// </summary>
		public void ScanMess(object sender, EventArgs e)
		{
			if (this.barcodeScanHandler != null)
			{
				this.barcodeScanHandler(sender);
			}
		}

		/// <summary>
		/// Reads the saved error even when result looks successful, so the error alone decides the
		/// outcome. Example: the native call returns 5 with ERROR_NONE and the result is 5; the
		/// same 5 with any other error gives -1.
		/// </summary>
		private int CheckResult(int result)
		{
			this.m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
			if (this.m_error != TELDEVO_LAST_ERROR.ERROR_NONE)
			{
				return -1;
			}
			return result;
		}

		public int HasIntScanner()
		{
			return this.CheckResult(TELDEVOHasIntScanner());
		}

		public int HasIntRFID()
		{
			return this.CheckResult(TELDEVOHasIntRFID());
		}

		public int ScannerDisable()
		{
			return this.CheckResult(TELDEVOScannerDisable());
		}

		public int ScannerEnable()
		{
			return this.CheckResult(TELDEVOScannerEnable());
		}

		public int InputDisable()
		{
			return this.CheckResult(TELDEVOScannerInputDisable());
		}

		public int InputEnable()
		{
			return this.CheckResult(TELDEVOScannerInputEnable());
		}

		public bool SetCodeID(Scanner.CODE_ID SetID)
		{
			// The type from HasIntScanner decides which code ID formats are allowed. 0 rejects
			// every ID, type 1 cannot use ID_HHP, and type 3 cannot use ID_SYMBOL. An error result
			// of -1 matches none of these checks.
			int scannerType = this.HasIntScanner();
			if (scannerType == 0)
			{
				return false;
			}
			if (scannerType == 1 && SetID == Scanner.CODE_ID.ID_HHP)
			{
				return false;
			}
			if (scannerType == 3 && SetID == Scanner.CODE_ID.ID_SYMBOL)
			{
				return false;
			}
			// The Software\TELDEVO\Scanner key must already exist, because OpenSubKey does not create
			// it; without it no change is made.
			RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\TELDEVO\\Scanner", true);
			if (key == null)
			{
				return false;
			}
			// The value is stored as a DWORD because it is a boxed int. The method returns true
			// once it is written, whatever ScannerReset returns.
			key.SetValue("IdType", (int)SetID);
			key.Close();
			this.ScannerReset();
			return true;
		}

		/// <summary>
		/// A missing key or value, a non-int value, or one outside 0-4 all give ID_NONE. The range 0-4
		/// matches the five CODE_ID members.
		/// </summary>
		public Scanner.CODE_ID GetCodeID()
		{
			int idType = -1;
			Scanner.CODE_ID result = Scanner.CODE_ID.ID_NONE;
			// The null-conditional calls turn a missing key into a null value, which fails the int
			// test and leaves ID_NONE. Example: an IdType of 2 gives ID_SYMBOL.
			RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\TELDEVO\\Scanner", true);
			object value = key?.GetValue("IdType", idType);
			key?.Close();
			if (value is int)
			{
				idType = (int)value;
			}
			if (idType > -1 && idType < 5)
			{
				result = (Scanner.CODE_ID)idType;
			}
			return result;
		}

		public int ScannerReset()
		{
			// Bypasses CheckResult, so m_error keeps the error from an earlier call.
			return TELDEVOScannerReset();
		}

		public int ForcePower(int port, int val)
		{
			return this.CheckResult(TELDEVOScannerForcePower(port, val));
		}

		public int ForceScan()
		{
			return this.CheckResult(TELDEVOScannerForceScan());
		}

		public int ScannerStart()
		{
			return this.CheckResult(TELDEVOScannerStart());
		}

		public int ScannerStop()
		{
			return this.CheckResult(TELDEVOScannerStop());
		}

		public int GetStatus()
		{
			return this.CheckResult(TELDEVOScannerGetStatus());
		}

		/// <summary>
		/// MaxBufferLen goes in as the buffer size and comes back as the length the native call
		/// wrote. The text ends at the first zero byte and is decoded as UTF-8. The native return
		/// value is dropped, so failure shows only in m_error. Example: a 128-byte buffer holding
		/// 'A', 'B', 0 returns "AB".
		/// </summary>
		public unsafe string GetData(ref int MaxBufferLen)
		{
			string text = "";
			byte[] buffer = new byte[MaxBufferLen];
			int length = MaxBufferLen;
			fixed (byte* pBuffer = &buffer[0])
			{
				TELDEVOScannerGetData(pBuffer, &length);
			}
			this.m_error = (TELDEVO_LAST_ERROR)Marshal.GetLastWin32Error();
			MaxBufferLen = length;
			TELDEVOAsciiToUnicode(ref buffer, ref text);
			return text;
		}

		public unsafe int PutData(string buffer, int buflen)
		{
			// buflen comes from the caller, not from the byte array. For non-ASCII text the UTF-8
			// byte count exceeds the char count; for example, "é" is one char but two bytes.
			byte[] bytes = Encoding.UTF8.GetBytes(buffer);
			int result;
			fixed (byte* pBytes = &bytes[0])
			{
				result = TELDEVOScannerPutData(pBytes, &buflen);
			}
			return this.CheckResult(result);
		}

		public int ScannerPowerOn()
		{
			return this.CheckResult(TELDEVOScannerPowerOn());
		}

		public int ScannerPowerOff()
		{
			return this.CheckResult(TELDEVOScannerPowerOff());
		}

		public int ScannerKeysOff()
		{
			return this.CheckResult(TELDEVOScannerKeysOff());
		}

		public int ScannerKeysOn()
		{
			return this.CheckResult(TELDEVOScannerKeysOn());
		}

		public int ScannerKeyStatus()
		{
			return this.CheckResult(TELDEVOScannerKeyStatus());
		}

		public int AttachPort(int port, int val)
		{
			return this.CheckResult(TELDEVOScannerAttachPort(port, val));
		}

		public int SetKey(int port, int val)
		{
			return this.CheckResult(TELDEVOScannerSetKey(port, val));
		}

		public int SetSerial(int port, int baud, int data, int parity, int stop)
		{
			return this.CheckResult(TELDEVOScannerSetSerial(port, baud, data, parity, stop));
		}

		public int SetPower(int port, int val)
		{
			return this.CheckResult(TELDEVOScannerSetPower(port, val));
		}

		public int StripLead(bool Enable, int Count)
		{
			return this.CheckResult(TELDEVOScannerStripLead(Enable, Count));
		}

		public int StripTrail(bool Enable, int Count)
		{
			return this.CheckResult(TELDEVOScannerStripTrail(Enable, Count));
		}

		public int CtrlCodeOff()
		{
			return this.CheckResult(TELDEVOScannerCtrlCodeOff());
		}

		public int CtrlCodeOn()
		{
			return this.CheckResult(TELDEVOScannerCtrlCodeOn());
		}

		public unsafe int ScannerPrefix(bool bEnable, int Mode, string Prefix, int Cnt, string PrefixText)
		{
			// Encoding.UTF8.GetBytes adds no trailing zero. Both arrays stay pinned by the nested
			// fixed blocks only for the duration of the native call.
			byte[] prefixBytes = Encoding.UTF8.GetBytes(Prefix);
			byte[] textBytes = Encoding.UTF8.GetBytes(PrefixText);
			int result;
			fixed (byte* pPrefix = &prefixBytes[0])
			{
				fixed (byte* pText = &textBytes[0])
				{
					result = TELDEVOScannerPrefix(bEnable, Mode, pPrefix, Cnt, pText);
				}
			}
			return this.CheckResult(result);
		}

		public unsafe int ScannerSuffix(bool bEnable, int Mode, string Suffix, int Cnt, string SuffixText)
		{
			// Same conversion and nested pinning as ScannerPrefix, with the suffix strings.
			byte[] suffixBytes = Encoding.UTF8.GetBytes(Suffix);
			byte[] textBytes = Encoding.UTF8.GetBytes(SuffixText);
			int result;
			fixed (byte* pSuffix = &suffixBytes[0])
			{
				fixed (byte* pText = &textBytes[0])
				{
					result = TELDEVOScannerSuffix(bEnable, Mode, pSuffix, Cnt, pText);
				}
			}
			return this.CheckResult(result);
		}

		public int ScannerOption(int nOption, int nCode, int nCodeEx, bool bEnable)
		{
			return this.CheckResult(TELDEVOScannerOption(nOption, nCode, nCodeEx, bEnable));
		}

		/// <summary>
		/// Pins the caller's two ref ints so the native call writes its outputs straight into them.
		/// </summary>
		public unsafe int ScannerHasOption(int nOption, ref int nCode, ref int nCodeEx)
		{
			int result;
			fixed (int* pCode = &nCode)
			{
				fixed (int* pCodeEx = &nCodeEx)
				{
					result = TELDEVOScannerHasOption(nOption, pCode, pCodeEx);
				}
			}
			return this.CheckResult(result);
		}

		public int IsOptionEnabled(int nOption, int nCode, int nCodeEx)
		{
			return this.CheckResult(TELDEVOScannerIsOptionEnabled(nOption, nCode, nCodeEx));
		}

		/// <summary>
		/// The caller gets the value the native call wrote, or -1 when an error was recorded; the
		/// native function's own return value is not used.
		/// </summary>
		public unsafe int ScannerGetParam(int parm, int flags)
		{
			int value;
			TELDEVOScannerGetParam(parm, &value, flags);
			return this.CheckResult(value);
		}

		public int ScannerSetParam(int parm, int value, int flags)
		{
			return this.CheckResult(TELDEVOScannerSetParam(parm, value, flags));
		}

		public int SymStripLead(string symb, bool bEnable, int count)
		{
			return this.CheckResult(TELDEVOScannerSymStripLead(symb, bEnable, count));
		}

		public int SymStripTrail(string symb, bool bEnable, int count)
		{
			return this.CheckResult(TELDEVOScannerSymStripTrail(symb, bEnable, count));
		}

		/// <summary>
		/// Only the prefix is converted by hand. symb follows the default DllImport string
		/// marshaling, which in C# is ANSI.
		/// </summary>
		public unsafe int SymPrefix(string symb, bool bEnable, string prefix)
		{
			byte[] prefixBytes = Encoding.UTF8.GetBytes(prefix);
			int result;
			fixed (byte* pPrefix = &prefixBytes[0])
			{
				result = TELDEVOScannerSymPrefix(symb, bEnable, pPrefix);
			}
			return this.CheckResult(result);
		}

		public unsafe int SymSuffix(string symb, bool bEnable, string suffix)
		{
			byte[] suffixBytes = Encoding.UTF8.GetBytes(suffix);
			int result;
			fixed (byte* pSuffix = &suffixBytes[0])
			{
				result = TELDEVOScannerSymSuffix(symb, bEnable, pSuffix);
			}
			return this.CheckResult(result);
		}

		public int SymEnable(string symb, bool bEnable)
		{
			return this.CheckResult(TELDEVOScannerSymEnable(symb, bEnable));
		}

		/// <summary>
		/// Returns whatever the native call wrote into enabled; m_error is not updated here.
		/// </summary>
		public unsafe bool SymIsEnabled(string symb)
		{
			bool enabled;
			TELDEVOScannerSymIsEnabled(symb, &enabled);
			return enabled;
		}

		/// <summary>
		/// Name picks the symbology to read, and a null Name becomes "All", which is written back
		/// into the caller's object. Name plus 200 zero chars forms the buffer that the native call
		/// fills. The result is read from fixed offsets: name in chars 0-31, the ten numeric fields
		/// at even indices 32-50, prefix in 52-115 and suffix in 116-179. Each string is trimmed of
		/// zero chars.
		/// </summary>
		public unsafe void SymGetConfig(ref Scanner.SCAN_SYMBOLOGY m_symbol)
		{
			string padding = new string(new char[200]);
			if (m_symbol.Name == null)
			{
				m_symbol.Name = "All";
			}
			char[] data = (m_symbol.Name + padding).ToCharArray();
			fixed (char* pData = &data[0])
			{
				TELDEVOScannerSymGetConfig(pData);
			}
			m_symbol.Name = new string(data, 0, 32).Trim('\0');
			// Each numeric field is one char widened to uint, so values range from 0 to 65535; the
			// odd indices between them are not read.
			m_symbol.codenab = data[32];
			m_symbol.minlen = data[34];
			m_symbol.maxlen = data[36];
			m_symbol.striplead = data[38];
			m_symbol.leadval = data[40];
			m_symbol.striptrail = data[42];
			m_symbol.trailval = data[44];
			m_symbol.stripid = data[46];
			m_symbol.useprefix = data[48];
			m_symbol.usesuffix = data[50];
			m_symbol.prefix = new string(data, 52, 64).Trim('\0');
			m_symbol.suffix = new string(data, 116, 64).Trim('\0');
		}

		public void SymSetMultiConfig(Scanner.SCAN_SYMBOLOGY[] m_symbol)
		{
			// CreateSubKey opens or creates the key for each entry, so a new symbology name gets a
			// new key. Numbers are stored as DWORDs, and prefix and suffix as strings.
			foreach (Scanner.SCAN_SYMBOLOGY symbology in m_symbol)
			{
				RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\TELDEVO\\Scanner\\" + symbology.Name);
				key.SetValue("AddPrefix", symbology.useprefix, RegistryValueKind.DWord);
				key.SetValue("AddSuffix", symbology.usesuffix, RegistryValueKind.DWord);
				key.SetValue("Enable", symbology.codenab, RegistryValueKind.DWord);
				key.SetValue("Lead", symbology.leadval, RegistryValueKind.DWord);
				key.SetValue("MaxLen", symbology.maxlen, RegistryValueKind.DWord);
				key.SetValue("MinLen", symbology.minlen, RegistryValueKind.DWord);
				key.SetValue("Prefix", symbology.prefix);
				key.SetValue("StripID", symbology.stripid, RegistryValueKind.DWord);
				key.SetValue("StripLead", symbology.striplead, RegistryValueKind.DWord);
				key.SetValue("StripTrail", symbology.striptrail, RegistryValueKind.DWord);
				key.SetValue("Suffix", symbology.suffix);
				key.SetValue("Trail", symbology.trailval, RegistryValueKind.DWord);
				key.Close();
			}
			// A single reset follows all entries, and it still runs for an empty array.
			this.ScannerReset();
		}

		/// <summary>
		/// Inserts the strings into 200 zero chars, then places the numeric fields at the same even
		/// indices 32-50 that SymGetConfig reads. The native result is not checked, and m_error is
		/// left unchanged.
		/// </summary>
		public unsafe void SymSetConfig(Scanner.SCAN_SYMBOLOGY m_symbol)
		{
			string text = new string(new char[200]);
			text = text.Insert(0, m_symbol.Name);
			text = text.Insert(52, m_symbol.prefix);
			text = text.Insert(116, m_symbol.suffix);
			char[] data = text.ToCharArray();
			// The cast keeps only the low 16 bits of each uint: maxlen 9999 stays 9999, while
			// 70000 would become 4464.
			data[32] = (char)m_symbol.codenab;
			data[34] = (char)m_symbol.minlen;
			data[36] = (char)m_symbol.maxlen;
			data[38] = (char)m_symbol.striplead;
			data[40] = (char)m_symbol.leadval;
			data[42] = (char)m_symbol.striptrail;
			data[44] = (char)m_symbol.trailval;
			data[46] = (char)m_symbol.stripid;
			data[48] = (char)m_symbol.useprefix;
			data[50] = (char)m_symbol.usesuffix;
			fixed (char* pData = &data[0])
			{
				TELDEVOScannerSymSetConfig(pData);
			}
		}

		public int SymRemove(string symb)
		{
			return this.CheckResult(TELDEVOScannerSymRemove(symb));
		}

		/// <summary>
		/// Decodes up to the first zero byte, or the whole array when there is none, and reads the
		/// bytes as UTF-8. Example: bytes 0x31 0x32 0x00 0x33 give "12". It always returns true.
		/// </summary>
		private static bool TELDEVOAsciiToUnicode(ref byte[] AsciiStr, ref string UniStr)
		{
			int length = -1;
			for (int i = 0; i < AsciiStr.Length; i++)
			{
				if (AsciiStr[i] == 0)
				{
					length = i;
					break;
				}
			}
			if (length == -1)
			{
				length = AsciiStr.Length;
			}
			UniStr = Encoding.UTF8.GetString(AsciiStr, 0, length);
			return true;
		}

		public string GetLastError()
		{
			// Gives the member name of m_error, or its number if the value matches no
			// TELDEVO_LAST_ERROR member.
			return this.m_error.ToString();
		}
	}
}
