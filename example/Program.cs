using System;
using AlmeVia;
using Microsoft.Win32;

// A program on the handheld: reads the device's identity, sets the volume, reads the battery
// and receives a scan.
class Program
{
	static void Main()
	{
		VersionInfo info = new VersionInfo();
		Console.WriteLine("OS {0}; {1}; {2}; {3}", info.GetVersionOS(), info.GetVersionOAL(), info.GetVersionBoot(),
			info.GetVersionAPI());
		Console.WriteLine("{0}; CPU {1}; UUID {2}", info.GetCopyright(), info.GetInfoCPU(), info.GetInfoUUID());

		Audio audio = new Audio();
		audio.SetVolume(70);
		Console.WriteLine("Volume {0} ({1})", audio.GetVolume(), audio.GetLastError());

		TELDEVOBatteryAPI battery = new TELDEVOBatteryAPI();
		Console.WriteLine("Battery {0} %, {1} mV", battery.ReadMainPercent(), battery.ReadMainVoltage());

		// The scanner's driver creates this key on the handheld.
		Registry.LocalMachine.CreateSubKey("Software\\TELDEVO\\Scanner").Close();
		Scanner scanner = new Scanner();
		scanner.BarcodeScan += delegate(object sender)
		{
			int len = scanner.nMaxScanDataLen;
			Console.WriteLine("Scanned {0}", scanner.GetData(ref len));
		};
		scanner.PutData("4006381333931", 13);
		Console.WriteLine("Code ID {0}", scanner.GetCodeID());
	}
}
