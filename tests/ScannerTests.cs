/*
 * Drives the Scanner wrapper: enabling and powering, the scan status, delivery of scanned data to
 * the BarcodeScan event, data rules applied to each scan, choice of code ID, and per-symbology
 * settings kept in the registry. The constructor cold-boots the device and creates the scanner's
 * registry key before each fact, because the code-ID and symbology tests read and write values
 * under it. Data goes in through PutData and comes out through Read, which offers a buffer of
 * nMaxScanDataLen characters.
 */
using System;
using AlmeVia;
using Microsoft.Win32;
using Xunit;

public class ScannerTests
{
	/// <summary>
	/// Symbology settings are written to subkeys of this key, each named after its symbology.
	/// </summary>
	private const string ScannerKey = "Software\\TELDEVO\\Scanner";
	private readonly Scanner scanner = new Scanner();

	public ScannerTests()
	{
		new TELDEVOSystem().ColdBoot();
		Registry.LocalMachine.CreateSubKey(ScannerKey).Close();
	}

	/// <summary>
	/// GetData's len is in and out: it goes in as the buffer size and comes back as the data
	/// length, or as the needed length when the buffer is too small.
	/// </summary>
	private string Read()
	{
		int len = scanner.nMaxScanDataLen;
		return scanner.GetData(ref len);
	}

	[Fact]
	public void ScannerIsControlled()
	{
		Assert.Equal(1, scanner.HasIntScanner());
		Assert.Equal(1, scanner.HasIntRFID());
		Assert.Equal(1, scanner.ScannerDisable());
		// While the scanner is disabled, PutData and ScannerStart both return -1 with
		// ERROR_SERVICE_DISABLED.
		Assert.Equal(-1, scanner.PutData("123", 3));
		Assert.Equal(-1, scanner.ScannerStart());
		Assert.Equal("ERROR_SERVICE_DISABLED", scanner.GetLastError());
		Assert.Equal(1, scanner.ScannerEnable());
		Assert.Equal(1, scanner.InputDisable());
		Assert.Equal(1, scanner.InputEnable());
		Assert.Equal(1, scanner.ScannerPowerOff());
		// ForceScan fails while the scanner is powered off and succeeds once ScannerPowerOn has
		// run.
		Assert.Equal(-1, scanner.ForceScan());
		Assert.Equal(1, scanner.ScannerPowerOn());
		Assert.Equal(1, scanner.ScannerKeysOff());
		Assert.Equal(0, scanner.ScannerKeyStatus());
		Assert.Equal(1, scanner.ScannerKeysOn());
		Assert.Equal(1, scanner.ScannerKeyStatus());
		Assert.Equal(1, scanner.AttachPort(Scanner.SCANPORT_COM1, 1));
		Assert.Equal(1, scanner.SetKey(Scanner.SCANPORT_COM1, (int)Scanner.ScanKey.SCANKEYLEFT));
		Assert.Equal(1, scanner.SetSerial(Scanner.SCANPORT_COM1, 9600, 8, 0, 1));
		// Nine data bits are refused where eight are accepted, and port 7 is not a valid scan
		// port.
		Assert.Equal(-1, scanner.SetSerial(Scanner.SCANPORT_COM1, 9600, 9, 0, 1));
		Assert.Equal(1, scanner.SetPower(Scanner.SCANPORT_COM1, 1));
		Assert.Equal(1, scanner.ForcePower(Scanner.SCANPORT_COM1, 1));
		Assert.Equal(-1, scanner.AttachPort(7, 1));
		Assert.Equal("ERROR_INVALID_PARAMETER", scanner.GetLastError());

		Assert.Equal(Scanner.SCAN_NOSCAN, scanner.GetStatus());
		// Start moves the status to SCAN_SCANNING; stop and reset both return it to SCAN_NOSCAN.
		Assert.Equal(1, scanner.ScannerStart());
		Assert.Equal(Scanner.SCAN_SCANNING, scanner.GetStatus());
		Assert.Equal(1, scanner.ScannerStop());
		Assert.Equal(Scanner.SCAN_NOSCAN, scanner.GetStatus());
		Assert.Equal(1, scanner.ForceScan());
		Assert.Equal(1, scanner.ScannerReset());
		Assert.Equal(Scanner.SCAN_NOSCAN, scanner.GetStatus());
	}

	[Fact]
	public void ScanReachesTheBarcodeScanHandler()
	{
		string code = null;
		int len = 0;
		object from = null;
		Scanner.ScannerEventHandler handler = sender => {
			from = sender;
			len = scanner.nMaxScanDataLen;
			code = scanner.GetData(ref len);
		};
		scanner.BarcodeScan += handler;
		try
		{
			// The handler runs inside PutData, so code and len are set when it returns, and
			// reading the data there leaves the status at SCAN_NOSCAN.
			Assert.Equal(1, scanner.PutData("4006381333931", 13));
		}
		finally
		{
			scanner.BarcodeScan -= handler;
		}
		Assert.Equal("4006381333931", code);
		Assert.Equal(13, len);
		Assert.NotNull(from);
		Assert.Equal(Scanner.SCAN_NOSCAN, scanner.GetStatus());

		// With no handler attached the data waits unread, and the status stays SCAN_COMPLETE.
		scanner.PutData("ABC", 3);
		Assert.Equal(Scanner.SCAN_COMPLETE, scanner.GetStatus());
		// A 2-character buffer for 3 characters returns "" with ERROR_INSUFFICIENT_BUFFER and sets
		// len to 3 but keeps the data, so the next Read still gets "ABC"; a further Read finds
		// nothing.
		len = 2;
		Assert.Equal("", scanner.GetData(ref len));
		Assert.Equal(TELDEVO_LAST_ERROR.ERROR_INSUFFICIENT_BUFFER, scanner.m_error);
		Assert.Equal(3, len);
		Assert.Equal("ABC", Read());
		Assert.Equal("", Read());
		Assert.Equal("ERROR_RESOURCE_DATA_NOT_FOUND", scanner.GetLastError());
	}

	[Fact]
	public void DataRulesShapeTheScan()
	{
		// Trace for "X12\t34YZ": dropping one leading character gives "12\t34YZ", dropping two
		// trailing gives "12\t34", control codes off removes the tab, and prefix and suffix make
		// "<1234>\r".
		Assert.Equal(1, scanner.StripLead(true, 1));
		Assert.Equal(1, scanner.StripTrail(true, 2));
		Assert.Equal(1, scanner.CtrlCodeOff());
		Assert.Equal(1, scanner.ScannerPrefix(true, 0, "<", 1, "less than"));
		Assert.Equal(1, scanner.ScannerSuffix(true, 0, ">\r", 2, "greater than, return"));
		scanner.PutData("X12\t34YZ", 8);
		Assert.Equal("<1234>\r", Read());
		// With control codes on and lead stripping and prefix off, only the trailing "YZ" goes,
		// the tab stays, and the suffix still applies.
		Assert.Equal(1, scanner.CtrlCodeOn());
		Assert.Equal(1, scanner.StripLead(false, 1));
		scanner.ScannerPrefix(false, 0, "<", 1, "less than");
		scanner.PutData("X12\t34YZ", 8);
		Assert.Equal("X12\t34>\r", Read());

		int code = 0, codeEx = 0;
		// An unset option returns 0; once set, it returns 1 and fills both codes, and
		// IsOptionEnabled needs both codes to match.
		Assert.Equal(0, scanner.ScannerHasOption(3, ref code, ref codeEx));
		Assert.Equal(1, scanner.ScannerOption(3, 10, 20, true));
		Assert.Equal(1, scanner.ScannerHasOption(3, ref code, ref codeEx));
		Assert.Equal(new[] { 10, 20 }, new[] { code, codeEx });
		Assert.Equal(1, scanner.IsOptionEnabled(3, 10, 20));
		Assert.Equal(0, scanner.IsOptionEnabled(3, 10, 21));
		scanner.ScannerOption(3, 10, 20, false);
		Assert.Equal(0, scanner.IsOptionEnabled(3, 10, 20));
		// Option 64 and parameter 256 are out of range and refused with -1.
		Assert.Equal(-1, scanner.ScannerOption(64, 0, 0, true));

		Assert.Equal(1, scanner.ScannerSetParam(17, 42, 0));
		Assert.Equal(42, scanner.ScannerGetParam(17, 0));
		Assert.Equal(-1, scanner.ScannerGetParam(256, 0));
	}

	[Fact]
	public void CodeIdFollowsTheScannerTypeRules()
	{
		try
		{
			// With no TELDEVO_SCANNER_TYPE, AIM is accepted and HHP refused; type 3 takes HHP but
			// not SYMBOL, type 2 takes SYMBOL, and type 0 refuses CUSTOM. A refused call keeps the
			// previous code ID.
			Assert.True(scanner.SetCodeID(Scanner.CODE_ID.ID_AIM));
			Assert.Equal(Scanner.CODE_ID.ID_AIM, scanner.GetCodeID());
			Assert.False(scanner.SetCodeID(Scanner.CODE_ID.ID_HHP));
			Assert.Equal(Scanner.CODE_ID.ID_AIM, scanner.GetCodeID());

			Environment.SetEnvironmentVariable("TELDEVO_SCANNER_TYPE", "3");
			Assert.False(scanner.SetCodeID(Scanner.CODE_ID.ID_SYMBOL));
			Assert.True(scanner.SetCodeID(Scanner.CODE_ID.ID_HHP));
			Assert.Equal(Scanner.CODE_ID.ID_HHP, scanner.GetCodeID());

			Environment.SetEnvironmentVariable("TELDEVO_SCANNER_TYPE", "2");
			Assert.True(scanner.SetCodeID(Scanner.CODE_ID.ID_SYMBOL));
			Assert.Equal(Scanner.CODE_ID.ID_SYMBOL, scanner.GetCodeID());

			Environment.SetEnvironmentVariable("TELDEVO_SCANNER_TYPE", "0");
			Assert.False(scanner.SetCodeID(Scanner.CODE_ID.ID_CUSTOM));
			Assert.Equal(Scanner.CODE_ID.ID_SYMBOL, scanner.GetCodeID());
		}
		finally
		{
			// Cleared in finally so later tests run without a scanner type set.
			Environment.SetEnvironmentVariable("TELDEVO_SCANNER_TYPE", null);
		}
		// Writing 5 straight into IdType makes GetCodeID return ID_NONE, so the code ID is read
		// from that registry value.
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ScannerKey, true))
			key.SetValue("IdType", 5);
		Assert.Equal(Scanner.CODE_ID.ID_NONE, scanner.GetCodeID());
	}

	[Fact]
	public void SymbologiesAreKeptByName()
	{
		Assert.Equal(1, scanner.SymEnable("Code39", false));
		Assert.False(scanner.SymIsEnabled("Code39"));
		Assert.Equal(1, scanner.SymEnable("Code39", true));
		Assert.True(scanner.SymIsEnabled("Code39"));
		Assert.Equal(1, scanner.SymStripLead("Code39", true, 2));
		Assert.Equal(1, scanner.SymStripTrail("Code39", true, 1));
		Assert.Equal(1, scanner.SymPrefix("Code39", true, "]A"));
		Assert.Equal(1, scanner.SymSuffix("Code39", true, "#"));
		// SymGetConfig looks the symbology up by Name and overwrites the fields set here: codenab
		// 0 comes back 1 and maxlen 0 comes back 9999.
		var sym = new Scanner.SCAN_SYMBOLOGY { Name = "Code39", codenab = 0, maxlen = 0 };
		scanner.SymGetConfig(ref sym);
		Assert.Equal(new uint[] { 1, 1, 9999, 1, 2, 1, 1, 1, 1, 1 }, new[] { sym.codenab, sym.minlen, sym.maxlen,
			sym.striplead, sym.leadval, sym.striptrail, sym.trailval, sym.stripid, sym.useprefix, sym.usesuffix });
		Assert.Equal(new[] { "Code39", "]A", "#" }, new[] { sym.Name, sym.prefix, sym.suffix });

		// codenab is left at 0 here, yet the read-back shows 1; usesuffix stays 0 although a
		// suffix is given.
		scanner.SymSetConfig(new Scanner.SCAN_SYMBOLOGY { Name = "QRCode", minlen = 4, maxlen = 300, stripid = 0,
			useprefix = 1, prefix = "Q:", suffix = ";" });
		var qr = new Scanner.SCAN_SYMBOLOGY { Name = "QRCode" };
		scanner.SymGetConfig(ref qr);
		Assert.Equal(new uint[] { 1, 4, 300, 0, 1, 0 }, new[] { qr.codenab, qr.minlen, qr.maxlen, qr.stripid,
			qr.useprefix, qr.usesuffix });
		Assert.Equal(new[] { "Q:", ";" }, new[] { qr.prefix, qr.suffix });
		// A removed symbology reports itself disabled, and removing it a second time fails with
		// ERROR_RESOURCE_DATA_NOT_FOUND.
		Assert.Equal(1, scanner.SymRemove("QRCode"));
		Assert.False(scanner.SymIsEnabled("QRCode"));
		Assert.Equal(-1, scanner.SymRemove("QRCode"));
		Assert.Equal("ERROR_RESOURCE_DATA_NOT_FOUND", scanner.GetLastError());

		// The pending "waiting" scan is gone after SymSetMultiConfig, which leaves the status at
		// SCAN_NOSCAN and writes each entry's Lead, Prefix and MaxLen under its own subkey.
		scanner.PutData("waiting", 7);
		scanner.SymSetMultiConfig(new[] { sym, new Scanner.SCAN_SYMBOLOGY { Name = "EAN13", maxlen = 13 } });
		Assert.Equal(Scanner.SCAN_NOSCAN, scanner.GetStatus());
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ScannerKey + "\\Code39"))
		{
			Assert.Equal(2, key.GetValue("Lead"));
			Assert.Equal("]A", key.GetValue("Prefix"));
		}
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ScannerKey + "\\EAN13"))
			Assert.Equal(13, key.GetValue("MaxLen"));
	}
}
