/*
 * Exercises the other device wrappers (Bluetooth, display, keyboard, card slots, power management,
 * battery, reboots and version strings) through their return codes, the values read back and the
 * last error after a refusal. The constructor cold-boots the device before each fact, so every
 * test starts from the boot defaults its assertions expect, such as volume 50 and a card in the
 * SD/MMC slot. Several tests cross wrappers: PowerMgt calls are checked through the state Display
 * reports, and reboots through Audio and TELDEVOSystem.
 */
using AlmeVia;
using Xunit;

public class DeviceTests
{
	/// <summary>
	/// Every POWER_BITMASK event OR-ed together, used below as the mask under which any of them may
	/// wake the device.
	/// </summary>
	private const int AllEvents = (int)(POWER_BITMASK.PRIMARYEVT_POWER | POWER_BITMASK.PRIMARYEVT_KEY |
		POWER_BITMASK.PRIMARYEVT_TOUCH | POWER_BITMASK.PRIMARYEVT_COM1 | POWER_BITMASK.PRIMARYEVT_COM3 |
		POWER_BITMASK.PRIMARYEVT_USB | POWER_BITMASK.PRIMARYEVT_DOCKED);

	private readonly Display display = new Display();
	private readonly PowerMgt power = new PowerMgt();

	public DeviceTests()
	{
		new TELDEVOSystem().ColdBoot();
	}

	[Fact]
	public void BluetoothRadioIsSwitchedAndReset()
	{
		var bt = new BlueTooth();
		// The radio is powered and then enabled; once BthDisable has run, BthReset returns -1 with
		// ERROR_SERVICE_DISABLED, so a reset needs the radio enabled.
		Assert.Equal(1, bt.BthPower(true));
		Assert.Equal(1, bt.BthEnable());
		Assert.Equal(1, bt.BthIsEnabled());
		Assert.Equal(1, bt.BthLED(2, 100, 900));
		Assert.Equal(1, bt.BthReset());
		Assert.Equal(1, bt.BthDisable());
		Assert.Equal(0, bt.BthIsEnabled());
		Assert.Equal(-1, bt.BthReset());
		Assert.Equal("ERROR_SERVICE_DISABLED", bt.GetLastError());
	}

	[Fact]
	public void BluetoothAddressIsReadOnlyWhileTheRadioIsOn()
	{
		var bt = new BlueTooth();
		// Before power and enable, the address read returns the literal "Error" and m_error
		// records why.
		Assert.Equal("Error", bt.BthGetMac());
		Assert.Equal(TELDEVO_LAST_ERROR.ERROR_SERVICE_DISABLED, bt.m_error);
		bt.BthPower(true);
		bt.BthEnable();
		Assert.Equal("00:0B:5D:41:7C:02", bt.BthGetMac());
		// Switching the power off is enough to make the address unreadable again, without calling
		// BthDisable.
		bt.BthPower(false);
		Assert.Equal("Error", bt.BthGetMac());
	}

	[Fact]
	public void DisplaySettingsAreSetAndReadBack()
	{
		Assert.Equal(Display.DISPLAY_COLOR_ACTIVE, display.HasColorLCD());
		Assert.Equal(1, display.ShowTaskbar(Display.SW_HIDE));
		Assert.Equal(1, display.SetTouch(1, 0));
		Assert.Equal(0, display.SetContrast(30));
		Assert.Equal(30, display.GetContrast());
		Assert.Equal(0, display.SetBrightness(70));
		Assert.Equal(70, display.GetBrightness());
		Assert.Equal(0, display.SetBacklightOn(0));
		Assert.Equal(0, display.GetBacklightOn());
		Assert.Equal(0, display.IsBacklightOn());
		// These setters return 0 on success, and the Is calls confirm that the display and
		// backlight really went off.
		Assert.Equal(0, display.SetDisplayOn(0));
		Assert.Equal(0, display.GetDisplayOn());
		Assert.Equal(0, display.IsDisplayOn());
		Assert.Equal(1, display.SetVibration(1));
		Assert.Equal(1, display.SetHX3AlphaMode(1));
		Assert.Equal(1, display.SetHX3AlphaLED(1));
		// An out-of-range contrast returns DISPLAY_INVALID and leaves the earlier 30 in place.
		Assert.Equal(Display.DISPLAY_INVALID, display.SetContrast(101));
		Assert.Equal("ERROR_INVALID_PARAMETER", display.GetLastError());
		Assert.Equal(30, display.GetContrast());
	}

	[Fact]
	public void KeyboardLayoutIsSetAndReadBack()
	{
		var hardware = new Hardware();
		Assert.Equal(2, hardware.KeyboardSetLayout(2));
		// On Hardware, GetDisplayOn returns the layout last accepted by KeyboardSetLayout: 2 here,
		// and still 2 after layout 9 is refused.
		Assert.Equal(2, hardware.GetDisplayOn());
		Assert.Equal(-1, hardware.KeyboardSetLayout(9));
		Assert.Equal(2, hardware.GetDisplayOn());
		Assert.Equal(1, new VersionInfo().KbdTypeGet());
	}

	[Fact]
	public void CardSlotsAreEnabledAndProtectedPerSlot()
	{
		var hardware = new Hardware();
		// After a cold boot only the SD/MMC slot holds a card; disabling that slot hides the card
		// until it is enabled again.
		Assert.Equal(1, hardware.PcmciaHasCard(SLOT_TYPE.SLOT_SDMMC));
		Assert.Equal(0, hardware.PcmciaHasCard(SLOT_TYPE.SLOT_COMPACTFLASH));
		Assert.Equal(1, hardware.PcmciaDisableSlot(SLOT_TYPE.SLOT_SDMMC));
		Assert.Equal(0, hardware.PcmciaHasCard(SLOT_TYPE.SLOT_SDMMC));
		Assert.Equal(1, hardware.PcmciaEnableSlot(SLOT_TYPE.SLOT_SDMMC));
		Assert.Equal(1, hardware.PcmciaHasCard(SLOT_TYPE.SLOT_SDMMC));
		Assert.Equal(1, hardware.PcmciaWriteProtect(SLOT_TYPE.SLOT_SDMMC, 1));
		// Write-protecting the empty CompactFlash slot fails with ERROR_DEV_NOT_EXIST, while slot
		// 6, outside the enum, fails with ERROR_INVALID_PARAMETER instead.
		Assert.Equal(-1, hardware.PcmciaWriteProtect(SLOT_TYPE.SLOT_COMPACTFLASH, 1));
		Assert.Equal("ERROR_DEV_NOT_EXIST", hardware.GetLastError());
		Assert.Equal(-1, hardware.PcmciaHasCard((SLOT_TYPE)6));
		Assert.Equal("ERROR_INVALID_PARAMETER", hardware.GetLastError());
	}

	[Fact]
	public void PowerModesAndTimeouts()
	{
		Assert.Equal(0, power.PowerMgrEnable());
		display.SetDisplayOn(0);
		display.SetBacklightOn(0);
		// With the power manager enabled, DisplayOn and BacklightOn switch back on what Display
		// switched off, even though they return 0.
		Assert.Equal(0, power.DisplayOn());
		Assert.Equal(1, display.IsDisplayOn());
		Assert.Equal(0, power.BacklightOn());
		Assert.Equal(1, display.IsBacklightOn());
		Assert.Equal(0, power.DisplayNormal());
		Assert.Equal(0, power.BacklightNormal());
		display.SetDisplayOn(0);
		// PowerMgrAlwaysOn also switches a dark display back on.
		Assert.Equal(0, power.PowerMgrAlwaysOn());
		Assert.Equal(1, display.IsDisplayOn());
		Assert.Equal(0, power.PowerMgrToNormal());
		Assert.Equal(0, power.LoopTime(500));
		Assert.Equal(-1, power.LoopTime(0));

		// Each timeout call takes the battery value first and the AC value second, as the
		// read-back order shows: (15, 60) gives 15 for battery backlight and 60 for AC backlight.
		Assert.Equal(0, power.BacklightTimeout(15, 60));
		Assert.Equal(0, power.DisplayTimeout(45, 600));
		// SuspendTimeout reports success with 1 where the other two return 0, and it accepts 0 as
		// the AC value; a negative battery display timeout is refused further down.
		Assert.Equal(1, power.SuspendTimeout(120, 0));
		Assert.Equal(new[] { 15, 60, 45, 600, 120, 0 }, new[] {
			power.GetBatteryBacklightTimeout(), power.GetACBacklightTimeout(),
			power.GetBatteryDisplayTimeout(), power.GetACDisplayTimeout(),
			power.GetBatterySuspendTimeout(), power.GetACSuspendTimeout() });
		Assert.Equal(-1, power.DisplayTimeout(-1, 0));
		Assert.Equal("ERROR_INVALID_PARAMETER", power.GetLastError());
	}

	[Fact]
	public void WakeEventsAreKeptAndDecideWhatWakesTheDevice()
	{
		int key = (int)POWER_BITMASK.PRIMARYEVT_KEY, usb = (int)POWER_BITMASK.PRIMARYEVT_USB;
		Assert.Equal(0, power.SetPrimaryEvents(key | usb));
		Assert.Equal(1, power.BacklightPrimaryEvents(key));
		Assert.Equal(1, power.DisplayPrimaryEvents(usb));
		Assert.Equal(1, power.SuspendPrimaryEvents(AllEvents));
		Assert.Equal(new[] { key | usb, key, usb, AllEvents }, new[] { power.GetPrimaryEvents(),
			power.GetBacklightPrimaryEvents(), power.GetDisplayPrimaryEvents(), power.GetSuspendPrimaryEvents() });
		// The mask 0x2 is refused with -1, and the stored primary events stay key | usb.
		Assert.Equal(-1, power.SetPrimaryEvents(0x2));
		Assert.Equal(key | usb, power.GetPrimaryEvents());

		// With display and backlight off, a touch (not primary) wakes nothing and returns 0, while
		// a key event returns 1 and turns on only the backlight, as BacklightPrimaryEvents(key)
		// set.
		display.SetDisplayOn(0);
		display.SetBacklightOn(0);
		Assert.Equal(0, power.ForceTouchPrimaryEvent());
		Assert.Equal(0, display.IsBacklightOn());
		Assert.Equal(1, power.ForceKeyPrimaryEvent());
		Assert.Equal(new[] { 1, 0 }, new[] { display.IsBacklightOn(), display.IsDisplayOn() });
		// A USB event with argument 0 wakes nothing; with argument 1 it turns the display on, as
		// DisplayPrimaryEvents(usb) set.
		Assert.Equal(0, power.ForceUSBPrimaryEvent(0));
		Assert.Equal(0, display.IsDisplayOn());
		Assert.Equal(1, power.ForceUSBPrimaryEvent(1));
		Assert.Equal(1, display.IsDisplayOn());

		// Events with a POWER_BITMASK bit wake only when they are primary; the others always do.
		foreach (int events in new[] { AllEvents, 0 })
		{
			power.SetPrimaryEvents(events);
			// With AllEvents primary the first seven forced events return 1, and with 0 they
			// return 0; PCMCIA, COM2, scan, user and system events return 1 either way.
			int masked = events == 0 ? 0 : 1;
			Assert.Equal(new[] { masked, masked, masked, masked, masked, masked, masked, 1, 1, 1, 1, 1 }, new[] {
				power.ForcePowerKeyPrimaryEvent(), power.ForceKeyPrimaryEvent(), power.ForceTouchPrimaryEvent(),
				power.ForceCOM1PrimaryEvent(1), power.ForceCOM3PrimaryEvent(1), power.ForceUSBPrimaryEvent(1),
				power.ForceDockedPrimaryEvent(1), power.ForcePCMCIAPrimaryEvent(), power.ForceCOM2PrimaryEvent(1),
				power.ForceScanPrimaryEvent(1), power.ForceUserPrimaryEvent(), power.ForceSystemPrimaryEvent() });
		}
	}

	[Fact]
	public void BatteryReadingsAndBackupCharging()
	{
		var battery = new TELDEVOBatteryAPI();
		// Cold-boot readings: main battery 3950 mV at 87 %, backup 3010 mV at 64 %, and no AC
		// power.
		Assert.Equal(new[] { 3950, 3010, 87, 64, 1850, 412, 0 }, new[] { battery.ReadMainVoltage(),
			battery.ReadBackupVoltage(), battery.ReadMainPercent(), battery.ReadBackupPercent(),
			battery.ReadmaHr(), battery.BatteryLife(), battery.TELDEVOBatteryIsACPower() });
		Assert.Equal(1, battery.BatteryChargeBackup());
		Assert.Equal(new[] { 1, 0 }, new[] { battery.BatteryIsCharging(), battery.BatteryIsDischarging() });
		Assert.Equal(1, battery.BatteryDischargeBackup());
		Assert.Equal(new[] { 0, 1 }, new[] { battery.BatteryIsCharging(), battery.BatteryIsDischarging() });
		// Alarm returns 0 for both 1 and 5, so only the last error tells the accepted level from
		// the refused one.
		Assert.Equal(0, battery.Alarm(1));
		Assert.Equal(TELDEVO_LAST_ERROR.ERROR_NONE, battery.m_error);
		Assert.Equal(0, battery.Alarm(5));
		Assert.Equal("ERROR_INVALID_PARAMETER", battery.GetLastError());
	}

	[Fact]
	public void TurboAndRebootsActOnTheDevice()
	{
		var system = new TELDEVOSystem();
		var audio = new Audio();
		Assert.Equal(1, system.HasInternalDrive());
		Assert.Equal(1, system.SetTurbo(true));
		Assert.Equal(1, system.IsTurboOn());
		Assert.Equal(1, system.SetTurbo(false));
		Assert.Equal(0, system.IsTurboOn());

		// The saved 20 and the live 90 differ so the reboots can be told apart: a warm boot
		// restores 20 and turns turbo off, while a cold boot sets 50 and clears the saved value
		// too, so LoadVolume still gives 50.
		audio.SetVolume(20);
		audio.SaveVolume();
		audio.SetVolume(90);
		system.SetTurbo(true);
		system.WarmBoot();
		Assert.Equal(20, audio.GetVolume());
		Assert.Equal(0, system.IsTurboOn());
		system.ColdBoot();
		Assert.Equal(50, audio.GetVolume());
		audio.LoadVolume();
		Assert.Equal(50, audio.GetVolume());
	}

	[Fact]
	public void VersionAndIdentityStringsAreDecoded()
	{
		var info = new VersionInfo();
		var texts = new[] { info.GetVersionOS(), info.GetVersionOAL(), info.GetVersionBoot(), info.GetVersionFPGA(),
			info.GetVersionAPI(), info.GetCopyright(), info.GetInfoCPU(), info.GETInfoCodec(), info.GetInfoROMID(),
			info.GetInfoRAMID(), info.GetInfoUUID() };
		// Three strings are checked exactly; the other eight are only required to be non-empty and
		// distinct.
		Assert.Equal("CE 5.00 build 1400", texts[0]);
		Assert.Equal("Copyright (c) TELDEVO", texts[5]);
		Assert.Equal("4F2A9C10-77D3-4B8E-9A61-0C5E3B2D7F18", texts[10]);
		Assert.All(texts, t => Assert.NotEmpty(t));
		// A HashSet as large as the array means no two of the eleven strings are equal.
		Assert.Equal(texts.Length, new System.Collections.Generic.HashSet<string>(texts).Count);
	}
}
