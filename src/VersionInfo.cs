using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.WindowsCE.Forms;

namespace AlmeVia
{
	/// <summary>
	/// Reads version and identity strings from the native library into fixed 100-element buffers.
	/// These methods never set m_error, so GetLastError here always reports the field's initial or
	/// last assigned value.
	/// </summary>
	public class VersionInfo
	{
		#region Variables
		public TELDEVO_LAST_ERROR m_error;
		#endregion
		#region DllImports
		// Version Info
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOVersionOS(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOVersionOAL(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOVersionBoot(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOVersionFPGA(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOVersionAPI(byte* str);

		// Info Information
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOInfoCopyright(char* str, int len);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOInfoGetCPUInfo(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOInfoGetCodecInfo(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOInfoROMID(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOInfoRAMID(byte* str);
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern unsafe int TELDEVOInfoGetUUID(byte* str);
		// Version Info
		[DllImport("TELDEVOApi.dll", SetLastError=true)]
		static extern int TELDEVOKbdTypeGet();
		#endregion
		#region Methods
		public unsafe string GetVersionOS()
		{
			string os = "";
			// The native call gets no length, so it must write at most 100 bytes, terminator
			// included. The same rule holds for every 100-byte buffer below.
			byte[] tmpOs = new byte[100];
			// Pinning keeps the garbage collector from moving the array while native code writes
			// into it.
			fixed ( byte* pOs = &tmpOs[0])
			{// get os from unmanaged code
				TELDEVOVersionOS(pOs);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpOs,ref os);
			return os;
		}
		public unsafe string GetVersionOAL()
		{
			string oal = "";
			byte[] tmpOAL = new byte[100];
			fixed ( byte *pOAL = &tmpOAL[0])
			{// get oal from unmanaged code
				TELDEVOVersionOAL(pOAL);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpOAL,ref oal);
			return oal;
		}
		public unsafe string GetVersionBoot()
		{
			string boot = "";
			byte[] tmpBoot = new byte[100];
			fixed ( byte *pBoot = &tmpBoot[0])
			{// get boot from unmanaged code
				TELDEVOVersionBoot(pBoot);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpBoot,ref boot);
			return boot;
		}
		public unsafe string GetVersionFPGA()
		{
			string fpga = "";
			byte[] tmpFPGA= new byte[100];
			fixed(byte *pFPGA = &tmpFPGA[0])
			{// get fpga from unmanaged code
				TELDEVOVersionFPGA(pFPGA);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpFPGA,ref fpga);
			return fpga;
		}
		public unsafe string GetVersionAPI()
		{
			string api = "";
			byte[] tmpAPI = new byte[100];
			fixed(byte *pAPI = &tmpAPI[0])
			{// get api from unmanaged code
				TELDEVOVersionAPI(pAPI);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpAPI,ref api);
			return api;
		}
		public unsafe string GetCopyright()
		{
			// This buffer holds 16-bit chars, so the native side writes wide characters, and the
			// length argument of 100 matches the array.
			char[] tmpCPR = new char[100];
			fixed(char *pCPR = &tmpCPR[0]) {
			// get copyright from unmanaged code
				TELDEVOInfoCopyright(pCPR,100);
			}
			// Cuts the string at the first NUL. With no terminator the whole buffer is used, and a
			// leading NUL gives an empty string.
			int pos = -1;
			for(int i=0;i<tmpCPR.Length;i++) {
				if(tmpCPR[i] == '\0') {
					pos = i;
					break;
				}
			}
			if (pos==-1) pos=tmpCPR.Length;
			string CPR = new string(tmpCPR,0,pos);
			return CPR;
		}
		public unsafe string GetInfoCPU()
		{
			string cpu = "";
			byte[] tmpCPU = new byte[100];
			fixed(byte *pCPU = &tmpCPU[0])
			{// get cpu from unmanaged code
				TELDEVOInfoGetCPUInfo(pCPU);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpCPU,ref cpu);
			return cpu;
		}

		public unsafe string GETInfoCodec()
		{
			string codec = "";
			byte[] tmpCODEC = new byte[100];
			fixed(byte *pCODEC = &tmpCODEC[0])
			{// get codec from unamanged code
				TELDEVOInfoGetCodecInfo(pCODEC);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpCODEC,ref codec);
			return codec;
		}
		public unsafe string GetInfoROMID()
		{
			string rom = "";
			byte[] tmpROM = new byte[100];
			fixed(byte *pROM = &tmpROM[0])
			{// get rom from unmanaged code
				TELDEVOInfoROMID(pROM);	
			}
			// change ascii arrays to unicode strings and populate to object strings			
			TELDEVOAsciiToUnicode(ref tmpROM,ref rom);
			return rom;
		}
		public unsafe string GetInfoRAMID()
		{
			string ram = "";
			byte[] tmpRAM = new byte[100];
			fixed(byte *pRAM = &tmpRAM[0])
			{// get ram from unmanaged code
				TELDEVOInfoRAMID(pRAM);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpRAM,ref ram);
			return ram;
		}
		public unsafe string GetInfoUUID()
		{
			string uuid = "";
			byte[] tmpUUID = new byte[100];
			fixed(byte *pUUID = &tmpUUID[0])
			{// get uuid from unmanaged code
				TELDEVOInfoGetUUID(pUUID);
			}
			// change ascii arrays to unicode strings and populate to object strings
			TELDEVOAsciiToUnicode(ref tmpUUID,ref uuid);
			return uuid;
		}
		/// <summary>
		/// The native return value is passed through unchanged, and no error check is made.
		/// </summary>
		public int KbdTypeGet()
		{
			return TELDEVOKbdTypeGet();
		}
		/// <summary>
		/// Decodes bytes up to the first zero, or the whole array if none is found, as UTF-8. This
		/// is a superset of ASCII, so plain ASCII comes out unchanged. It always returns true.
		/// </summary>
		private static bool TELDEVOAsciiToUnicode(ref byte[] AsciiStr, ref string UniStr)
		{
			int n = -1;
			for(int i =0;i<AsciiStr.Length;i++) {
				if(AsciiStr[i] == 0) {
					n = i;
					break;
				}
			}
			if (n==-1) n=AsciiStr.Length;
			UniStr = System.Text.Encoding.UTF8.GetString(AsciiStr,0,n);
			return true;
		}
		public string GetLastError()
		{
			return m_error.ToString();
		}
		#endregion
	}
}
