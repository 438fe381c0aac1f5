/*
 * Stand-in for the handheld's native API, TELDEVOApi.dll. It is not the device: it keeps the
 * device's state in memory so that the AlmeVia wrappers run on a desktop under Mono, which
 * resolves DllImport("TELDEVOApi.dll") to libTELDEVOApi.so beside the assemblies.
 *
 * Every call reports its outcome as the thread's last error (errno): 0 on success, or the
 * TELDEVO_LAST_ERROR code with which a device refuses. Calls return 1 (TRUE) on success and
 * 0 on failure, except those whose answer is the return value itself.
 * A scan is posted to the message windows through the sink that the Microsoft.WindowsCE.Forms
 * stand-in registers with TELDEVOStubSetMessageSink.
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_NONE                     0
#define ERROR_DEV_NOT_EXIST            55
#define ERROR_INVALID_PARAMETER        87
#define ERROR_INSUFFICIENT_BUFFER      122
#define ERROR_SERVICE_DISABLED         1058
#define ERROR_RESOURCE_DATA_NOT_FOUND  1812

#define WM_TELDEVO_SCAN  2459

#define OK(r)     return (errno = ERROR_NONE, (r))
#define FAIL(e)   return (errno = (e), 0)
#define CHECK(c)  if (!(c)) FAIL(ERROR_INVALID_PARAMETER)

#define PRIMARYEVT_POWER   0x00000001
#define PRIMARYEVT_KEY     0x00010000
#define PRIMARYEVT_TOUCH   0x00000020
#define PRIMARYEVT_COM1    0x00000800
#define PRIMARYEVT_COM3    0x00001000
#define PRIMARYEVT_USB     0x00400000
#define PRIMARYEVT_DOCKED  0x00020000
#define PRIMARYEVT_ALL     (PRIMARYEVT_POWER | PRIMARYEVT_KEY | PRIMARYEVT_TOUCH | PRIMARYEVT_COM1 | \
                            PRIMARYEVT_COM3 | PRIMARYEVT_USB | PRIMARYEVT_DOCKED)

#define RECORDIN_ALL  (1 | 2 | 4 | 256)
#define SLOTS    6
#define PORTS    7
#define SYMS     32
#define SCANMAX  1024

enum { GAIN, BOOST, VOLUME, MASTERVOLUME, RECORDIN, SIDETONE, HEADSET, HEADSETINT, AUDIO_SETTINGS };
enum { SCAN_COMPLETE, SCAN_SCANNING, SCAN_NOSCAN };

struct level { int value, saved, max; };
struct timeout { int batt, ac; };
struct symbology {
	char name[32];
	int codenab, minlen, maxlen, striplead, leadval, striptrail, trailval, stripid, useprefix, usesuffix;
	char prefix[64], suffix[64];
};
struct affix { int on, len; char text[64]; };

struct device {
	struct level audio[AUDIO_SETTINGS];
	int bt_enabled, bt_power, bt_led[3];
	int taskbar, touch[2], contrast, brightness, backlight, display, vibration, alpha_mode, alpha_led;
	int layout, card[SLOTS], slot_enabled[SLOTS], write_protect[SLOTS];
	int pm_enabled, pm_mode, pm_display_mode, pm_backlight_mode, loop_time;
	int events, backlight_events, display_events, suspend_events;
	struct timeout backlight_timeout, display_timeout, suspend_timeout;
	int ac_power, charging, discharging, alarm, turbo;
	int scan_enabled, scan_input, scan_power, scan_keys, scanning;
	int port_attached[PORTS], port_key[PORTS], port_serial[PORTS][4], port_power[PORTS], port_forced[PORTS];
	int strip_lead, strip_trail, ctrl_codes;
	struct affix prefix, suffix;
	int option_present[64], option_code[64][2], option_enabled[64], param[256];
	struct symbology sym[SYMS];
	int scan_len;
	char scan[SCANMAX];
};

#define SYM(n) { n, 1, 1, 9999, 0, 0, 0, 0, 1, 0, 0, "", "" }

static const struct device defaults = {
	.audio = { [GAIN] = { 8, 8, 15 }, [BOOST] = { 0, 0, 3 }, [VOLUME] = { 50, 50, 100 },
		[MASTERVOLUME] = { 80, 80, 100 }, [RECORDIN] = { 1, 1, RECORDIN_ALL },
		[SIDETONE] = { 4, 4, 15 }, [HEADSET] = { 0, 0, 1 }, [HEADSETINT] = { 0, 0, 1 } },
	.taskbar = 1, .contrast = 50, .brightness = 80, .backlight = 1, .display = 1,
	.card = { 1, 0, 1, 0, 1, 1 }, .slot_enabled = { 1, 1, 1, 1, 1, 1 },
	.pm_enabled = 1, .loop_time = 1000,
	.events = PRIMARYEVT_POWER | PRIMARYEVT_KEY | PRIMARYEVT_TOUCH,
	.backlight_events = PRIMARYEVT_POWER | PRIMARYEVT_KEY | PRIMARYEVT_TOUCH,
	.display_events = PRIMARYEVT_POWER | PRIMARYEVT_KEY,
	.suspend_events = PRIMARYEVT_POWER,
	.backlight_timeout = { 30, 120 }, .display_timeout = { 60, 300 }, .suspend_timeout = { 180, 0 },
	.discharging = 1,
	.scan_enabled = 1, .scan_input = 1, .scan_power = 1, .scan_keys = 1,
	.port_attached = { [4] = 1 },
	.sym = { SYM("Code128"), SYM("Code39"), SYM("EAN13"), SYM("UPCA") },
};

static struct device dev = defaults;
static void (*sink)(int msg);

/* Registered by the message window stand-in: a posted message reaches every live window. */
void TELDEVOStubSetMessageSink(void (*deliver)(int msg))
{
	sink = deliver;
}

/* ---------------------------------------------------------------- audio */
static int audio_set(int i, int val)
{
	CHECK(i == RECORDIN ? (val & ~RECORDIN_ALL) == 0 : val >= 0 && val <= dev.audio[i].max);
	dev.audio[i].value = val;
	OK(1);
}

static int audio_get(int i, int *val)
{
	*val = dev.audio[i].value;
	OK(1);
}

#define AUDIO(Name, i) \
	int TELDEVOAudioGet##Name(int *val) { return audio_get(i, val); } \
	int TELDEVOAudioSet##Name(int val) { return audio_set(i, val); } \
	int TELDEVOAudioSave##Name(void) { dev.audio[i].saved = dev.audio[i].value; OK(1); } \
	int TELDEVOAudioLoad##Name(void) { dev.audio[i].value = dev.audio[i].saved; OK(1); }

AUDIO(Gain, GAIN)
AUDIO(Boost, BOOST)
AUDIO(Volume, VOLUME)
AUDIO(MasterVolume, MASTERVOLUME)
AUDIO(RecordIn, RECORDIN)
AUDIO(Sidetone, SIDETONE)
AUDIO(HeadSet, HEADSET)
AUDIO(HeadSetInt, HEADSETINT)

/* ---------------------------------------------------------------- Bluetooth */
int TELDEVOBthEnable(void) { dev.bt_enabled = 1; OK(1); }
int TELDEVOBthDisable(void) { dev.bt_enabled = 0; OK(1); }
int TELDEVOBthIsEnabled(void) { OK(dev.bt_enabled); }
int TELDEVOBthPower(int onoff) { dev.bt_power = onoff != 0; OK(1); }

int TELDEVOBthReset(void)
{
	if (!dev.bt_enabled)
		FAIL(ERROR_SERVICE_DISABLED);
	memset(dev.bt_led, 0, sizeof dev.bt_led);
	OK(1);
}

int TELDEVOBthLED(int state, int mson, int msoff)
{
	CHECK(state >= 0 && state <= 2 && mson >= 0 && msoff >= 0);
	dev.bt_led[0] = state;
	dev.bt_led[1] = mson;
	dev.bt_led[2] = msoff;
	OK(1);
}

int TELDEVOBthGetMac(char *mac)
{
	if (!dev.bt_enabled || !dev.bt_power)
		FAIL(ERROR_SERVICE_DISABLED);
	strcpy(mac, "00:0B:5D:41:7C:02");
	OK(1);
}

/* ---------------------------------------------------------------- display */
#define SETTER(Name, field, lo, hi) \
	int TELDEVO##Name(int n) { CHECK(n >= (lo) && n <= (hi)); dev.field = n; OK(1); }
#define GETTER(Name, field) \
	int TELDEVO##Name(int *n) { *n = dev.field; OK(1); }

int TELDEVOHasColorLCD(void) { OK(2); }
SETTER(ShowTaskbar, taskbar, 0, 1)
int TELDEVOSetTouch(int mode, int perm)
{
	CHECK(mode >= 0 && mode <= 2 && perm >= 0);
	dev.touch[0] = mode;
	dev.touch[1] = perm;
	OK(1);
}
GETTER(GetContrast, contrast)
SETTER(SetContrast, contrast, 0, 100)
GETTER(GetBrightness, brightness)
SETTER(SetBrightness, brightness, 0, 100)
GETTER(GetBacklightOn, backlight)
SETTER(SetBacklightOn, backlight, 0, 1)
int TELDEVOIsBacklightOn(void) { OK(dev.backlight); }
GETTER(GetDisplayOn, display)
SETTER(SetDisplayOn, display, 0, 1)
int TELDEVOIsDisplayOn(void) { OK(dev.display); }
SETTER(SetVibration, vibration, 0, 1)
SETTER(SetHX3AlphaMode, alpha_mode, 0, 1)
SETTER(SetHX3AlphaLED, alpha_led, 0, 1)

/* ---------------------------------------------------------------- keyboard and card slots */
GETTER(KeyboardGetLayout, layout)
SETTER(KeyboardSetLayout, layout, 0, 3)
int TELDEVOKbdTypeGet(void) { OK(1); }

int TELDEVOPcmciaHasCard(int slot, int *status)
{
	CHECK(slot >= 0 && slot < SLOTS);
	*status = dev.card[slot] && dev.slot_enabled[slot];
	OK(1);
}

int TELDEVOPcmciaEnableSlot(int slot)
{
	CHECK(slot >= 0 && slot < SLOTS);
	dev.slot_enabled[slot] = 1;
	OK(1);
}

int TELDEVOPcmciaDisableSlot(int slot)
{
	CHECK(slot >= 0 && slot < SLOTS);
	dev.slot_enabled[slot] = 0;
	OK(1);
}

int TELDEVOPcmciaWriteProtect(int slot, int val)
{
	CHECK(slot >= 0 && slot < SLOTS && (val == 0 || val == 1));
	if (!dev.card[slot])
		FAIL(ERROR_DEV_NOT_EXIST);
	dev.write_protect[slot] = val;
	OK(1);
}

/* ---------------------------------------------------------------- power manager */
int TELDEVOPowerMgrEnable(void) { dev.pm_enabled = 1; OK(1); }
int TELDEVOPowerMgrToNormal(void) { dev.pm_mode = dev.pm_display_mode = dev.pm_backlight_mode = 0; OK(1); }
int TELDEVOPowerMgrAlwaysOn(void) { dev.pm_mode = dev.display = dev.backlight = 1; OK(1); }
int TELDEVOPowerMgrDisplayNormal(void) { dev.pm_display_mode = 0; OK(1); }
int TELDEVOPowerMgrDisplayOn(void) { dev.pm_display_mode = dev.display = 1; OK(1); }
int TELDEVOPowerMgrBacklightNormal(void) { dev.pm_backlight_mode = 0; OK(1); }
int TELDEVOPowerMgrBacklightOn(void) { dev.pm_backlight_mode = dev.backlight = 1; OK(1); }
SETTER(PowerMgrLoopTime, loop_time, 1, 60000)

#define EVENTS(Name, field) \
	int TELDEVOPowerMgr##Name(int val) { CHECK((val & ~PRIMARYEVT_ALL) == 0); dev.field = val; OK(1); } \
	GETTER(PowerMgrGet##Name, field)
#define TIMEOUT(Name, field) \
	int TELDEVOPowerMgr##Name(int valbatt, int valac) \
	{ CHECK(valbatt >= 0 && valac >= 0); dev.field.batt = valbatt; dev.field.ac = valac; OK(1); } \
	int TELDEVOPowerMgrGet##Name(int *valbatt, int *valac) \
	{ *valbatt = dev.field.batt; *valac = dev.field.ac; OK(1); }

EVENTS(PrimaryEvents, events)
EVENTS(BacklightPrimaryEvents, backlight_events)
EVENTS(DisplayPrimaryEvents, display_events)
EVENTS(SuspendPrimaryEvents, suspend_events)
TIMEOUT(BacklightTimeout, backlight_timeout)
TIMEOUT(DisplayTimeout, display_timeout)
TIMEOUT(SuspendTimeout, suspend_timeout)

/* An event wakes the device when it is one of its primary events; an event that has no bit
 * of its own always does. The display and backlight come on for their own primary events.
 * The answer is whether the device woke. */
static int force_event(int bit, int onoff)
{
	if (!onoff || (bit && !(dev.events & bit)))
		OK(0);
	if (!bit || (dev.display_events & bit))
		dev.display = 1;
	if (!bit || (dev.backlight_events & bit))
		dev.backlight = 1;
	OK(1);
}

int TELDEVOForcePowerKeyPrimaryEvent(void) { return force_event(PRIMARYEVT_POWER, 1); }
int TELDEVOForceKeyPrimaryEvent(void) { return force_event(PRIMARYEVT_KEY, 1); }
int TELDEVOForceTouchPrimaryEvent(void) { return force_event(PRIMARYEVT_TOUCH, 1); }
int TELDEVOForcePCMCIAPrimaryEvent(void) { return force_event(0, 1); }
int TELDEVOForceCOM1PrimaryEvent(int onoff) { return force_event(PRIMARYEVT_COM1, onoff); }
int TELDEVOForceCOM2PrimaryEvent(int onoff) { return force_event(0, onoff); }
int TELDEVOForceCOM3PrimaryEvent(int onoff) { return force_event(PRIMARYEVT_COM3, onoff); }
int TELDEVOForceUSBPrimaryEvent(int onoff) { return force_event(PRIMARYEVT_USB, onoff); }
int TELDEVOForceScanPrimaryEvent(int onoff) { return force_event(0, onoff); }
int TELDEVOForceDockedPrimaryEvent(int onoff) { return force_event(PRIMARYEVT_DOCKED, onoff); }
int TELDEVOForceUserPrimaryEvent(void) { return force_event(0, 1); }
int TELDEVOForceSystemPrimaryEvent(void) { return force_event(0, 1); }

/* ---------------------------------------------------------------- battery */
int TELDEVOBatteryChargeBackup(void) { dev.charging = 1; dev.discharging = 0; OK(1); }
int TELDEVOBatteryDischargeBackup(void) { dev.charging = 0; dev.discharging = 1; OK(1); }
int TELDEVOBatteryIsCharging(void) { OK(dev.charging); }
int TELDEVOBatteryIsDischarging(void) { OK(dev.discharging); }
int TELDEVOBatteryIsACPower(int *status) { *status = dev.ac_power; OK(1); }
int TELDEVOBatteryReadVoltage(int *vmain, int *vback) { *vmain = 3950; *vback = 3010; OK(1); }
int TELDEVOBatteryReadPercent(int *pmain, int *pback) { *pmain = 87; *pback = 64; OK(1); }
int TELDEVOBatteryReadmaHr(int *pmain) { *pmain = 1850; OK(1); }
int TELDEVOBatteryLife(int *vlife) { *vlife = 412; OK(1); }
SETTER(BatteryAlarm, alarm, 0, 1)

/* ---------------------------------------------------------------- system and version */
/* A warm boot drops what was running and brings back the saved audio settings; a cold boot
 * brings back the device's defaults. */
int TELDEVOBoot(void)
{
	for (int i = 0; i < AUDIO_SETTINGS; i++)
		dev.audio[i].value = dev.audio[i].saved;
	dev.scanning = dev.scan_len = dev.turbo = 0;
	OK(1);
}

int TELDEVOBootClear(void) { dev = defaults; OK(1); }
int TELDEVOTurboOn(void) { dev.turbo = 1; OK(1); }
int TELDEVOTurboOff(void) { dev.turbo = 0; OK(1); }
int TELDEVOIsTurboOn(void) { OK(dev.turbo); }
int TELDEVOHasInternalDrive(void) { OK(dev.card[2]); }

#define TEXT(Name, value) int TELDEVO##Name(char *str) { strcpy(str, value); OK(1); }
TEXT(VersionOS, "CE 5.00 build 1400")
TEXT(VersionOAL, "OAL 2.31")
TEXT(VersionBoot, "Boot 1.07")
TEXT(VersionFPGA, "FPGA 0x2A")
TEXT(VersionAPI, "API 3.12")
TEXT(InfoGetCPUInfo, "ARM920T 400 MHz")
TEXT(InfoGetCodecInfo, "AC97 codec rev 4")
TEXT(InfoROMID, "ROM 64MB 0417")
TEXT(InfoRAMID, "RAM 128MB 0923")
TEXT(InfoGetUUID, "4F2A9C10-77D3-4B8E-9A61-0C5E3B2D7F18")

int TELDEVOInfoCopyright(uint16_t *str, int len)
{
	static const char text[] = "Copyright (c) TELDEVO";
	CHECK(len >= (int)sizeof text);
	for (int i = 0; i < (int)sizeof text; i++)
		str[i] = (uint16_t)text[i];
	OK(1);
}

/* ---------------------------------------------------------------- scanner */
static int port_ok(int port) { return port >= 0 && port < PORTS; }

int TELDEVOHasIntScanner(void)
{
	const char *type = getenv("TELDEVO_SCANNER_TYPE");
	OK(type ? atoi(type) : 1);
}

int TELDEVOHasIntRFID(void) { OK(1); }
int TELDEVOScannerEnable(void) { dev.scan_enabled = 1; OK(1); }
int TELDEVOScannerDisable(void) { dev.scan_enabled = dev.scanning = 0; OK(1); }
int TELDEVOScannerInputEnable(void) { dev.scan_input = 1; OK(1); }
int TELDEVOScannerInputDisable(void) { dev.scan_input = 0; OK(1); }
int TELDEVOScannerPowerOn(void) { dev.scan_power = 1; OK(1); }
int TELDEVOScannerPowerOff(void) { dev.scan_power = dev.scanning = 0; OK(1); }
int TELDEVOScannerKeysOn(void) { dev.scan_keys = 1; OK(1); }
int TELDEVOScannerKeysOff(void) { dev.scan_keys = 0; OK(1); }
int TELDEVOScannerKeyStatus(void) { OK(dev.scan_keys); }
int TELDEVOScannerReset(void) { dev.scanning = dev.scan_len = 0; OK(1); }
int TELDEVOScannerCtrlCodeOn(void) { dev.ctrl_codes = 1; OK(1); }
int TELDEVOScannerCtrlCodeOff(void) { dev.ctrl_codes = 0; OK(1); }

int TELDEVOScannerStart(void)
{
	if (!dev.scan_enabled || !dev.scan_power)
		FAIL(ERROR_SERVICE_DISABLED);
	dev.scanning = 1;
	OK(1);
}

int TELDEVOScannerForceScan(void) { return TELDEVOScannerStart(); }
int TELDEVOScannerStop(void) { dev.scanning = 0; OK(1); }

int TELDEVOScannerGetStatus(void)
{
	OK(dev.scan_len ? SCAN_COMPLETE : dev.scanning ? SCAN_SCANNING : SCAN_NOSCAN);
}

#define PORT_SETTER(Name, field) \
	int TELDEVOScanner##Name(int port, int val) { CHECK(port_ok(port)); dev.field[port] = val; OK(1); }
PORT_SETTER(AttachPort, port_attached)
PORT_SETTER(SetKey, port_key)
PORT_SETTER(SetPower, port_power)
PORT_SETTER(ForcePower, port_forced)

int TELDEVOScannerSetSerial(int port, int baud, int data, int parity, int stop)
{
	CHECK(port_ok(port) && baud > 0 && (data == 7 || data == 8) && parity >= 0 && parity <= 2 &&
		(stop == 1 || stop == 2));
	int *serial = dev.port_serial[port];
	serial[0] = baud;
	serial[1] = data;
	serial[2] = parity;
	serial[3] = stop;
	OK(1);
}

int TELDEVOScannerStripLead(int enable, int cnt)
{
	CHECK(cnt >= 0);
	dev.strip_lead = enable ? cnt : 0;
	OK(1);
}

int TELDEVOScannerStripTrail(int enable, int cnt)
{
	CHECK(cnt >= 0);
	dev.strip_trail = enable ? cnt : 0;
	OK(1);
}

static int set_affix(struct affix *affix, int enable, const char *text, int cnt)
{
	CHECK(cnt >= 0 && cnt < (int)sizeof affix->text);
	affix->on = enable;
	affix->len = cnt;
	memcpy(affix->text, text, cnt);
	OK(1);
}

int TELDEVOScannerPrefix(int enable, int mode, const char *prefix, int cnt, const char *text)
{
	return set_affix(&dev.prefix, enable, prefix, cnt);
}

int TELDEVOScannerSuffix(int enable, int mode, const char *suffix, int cnt, const char *text)
{
	return set_affix(&dev.suffix, enable, suffix, cnt);
}

int TELDEVOScannerOption(int option, int code, int codeex, int enable)
{
	CHECK(option >= 0 && option < 64);
	dev.option_present[option] = 1;
	dev.option_code[option][0] = code;
	dev.option_code[option][1] = codeex;
	dev.option_enabled[option] = enable != 0;
	OK(1);
}

int TELDEVOScannerHasOption(int option, int *code, int *codeex)
{
	CHECK(option >= 0 && option < 64);
	if (!dev.option_present[option])
		OK(0);
	*code = dev.option_code[option][0];
	*codeex = dev.option_code[option][1];
	OK(1);
}

int TELDEVOScannerIsOptionEnabled(int option, int code, int codeex)
{
	CHECK(option >= 0 && option < 64);
	OK(dev.option_enabled[option] && dev.option_code[option][0] == code &&
		dev.option_code[option][1] == codeex);
}

int TELDEVOScannerGetParam(int parm, int *value, int flags)
{
	CHECK(parm >= 0 && parm < 256);
	*value = dev.param[parm];
	OK(1);
}

int TELDEVOScannerSetParam(int parm, int value, int flags)
{
	CHECK(parm >= 0 && parm < 256);
	dev.param[parm] = value;
	OK(1);
}

/* A datum handed to the scanner is the next scan: the data rules are applied to it, it waits
 * for GetData, and WM_TELDEVO_SCAN is posted to the message windows. */
int TELDEVOScannerPutData(const char *data, int *len)
{
	char scan[SCANMAX];
	int n = 0;
	CHECK(*len > 0 && *len < SCANMAX - 128);
	if (!dev.scan_enabled || !dev.scan_power)
		FAIL(ERROR_SERVICE_DISABLED);
	if (dev.prefix.on)
		for (int i = 0; i < dev.prefix.len; i++)
			scan[n++] = dev.prefix.text[i];
	for (int i = dev.strip_lead; i < *len - dev.strip_trail; i++)
		if (dev.ctrl_codes || (unsigned char)data[i] >= 0x20)
			scan[n++] = data[i];
	if (dev.suffix.on)
		for (int i = 0; i < dev.suffix.len; i++)
			scan[n++] = dev.suffix.text[i];
	memcpy(dev.scan, scan, n);
	dev.scan_len = n;
	dev.scanning = 0;
	if (sink)
		sink(WM_TELDEVO_SCAN);
	OK(1);
}

int TELDEVOScannerGetData(char *buf, int *len)
{
	int n = dev.scan_len, room = *len;
	*len = n;
	if (!n)
		FAIL(ERROR_RESOURCE_DATA_NOT_FOUND);
	if (n > room)
		FAIL(ERROR_INSUFFICIENT_BUFFER);
	memcpy(buf, dev.scan, n);
	if (n < room)
		buf[n] = 0;
	dev.scan_len = 0;
	OK(1);
}

/* ---------------------------------------------------------------- symbologies */
static struct symbology *sym_find(const char *name, int create)
{
	struct symbology *free_entry = NULL;
	for (int i = 0; i < SYMS; i++) {
		if (dev.sym[i].name[0] && !strncmp(dev.sym[i].name, name, sizeof dev.sym[i].name - 1))
			return &dev.sym[i];
		if (!dev.sym[i].name[0] && !free_entry)
			free_entry = &dev.sym[i];
	}
	if (!create || !free_entry || !name[0])
		return NULL;
	*free_entry = (struct symbology)SYM("");
	strncpy(free_entry->name, name, sizeof free_entry->name - 1);
	return free_entry;
}

#define SYM_OR_FAIL(s, name, create) \
	struct symbology *s = sym_find(name, create); \
	if (!s) FAIL(ERROR_RESOURCE_DATA_NOT_FOUND)

int TELDEVOScannerSymEnable(const char *name, int enable)
{
	SYM_OR_FAIL(s, name, 1);
	s->codenab = enable != 0;
	OK(1);
}

int TELDEVOScannerSymIsEnabled(const char *name, unsigned char *enable)
{
	*enable = 0;
	SYM_OR_FAIL(s, name, 0);
	*enable = (unsigned char)s->codenab;
	OK(1);
}

int TELDEVOScannerSymStripLead(const char *name, int enable, int count)
{
	CHECK(count >= 0);
	SYM_OR_FAIL(s, name, 1);
	s->striplead = enable != 0;
	s->leadval = count;
	OK(1);
}

int TELDEVOScannerSymStripTrail(const char *name, int enable, int count)
{
	CHECK(count >= 0);
	SYM_OR_FAIL(s, name, 1);
	s->striptrail = enable != 0;
	s->trailval = count;
	OK(1);
}

int TELDEVOScannerSymPrefix(const char *name, int enable, const char *prefix)
{
	SYM_OR_FAIL(s, name, 1);
	s->useprefix = enable != 0;
	strncpy(s->prefix, prefix, sizeof s->prefix - 1);
	OK(1);
}

int TELDEVOScannerSymSuffix(const char *name, int enable, const char *suffix)
{
	SYM_OR_FAIL(s, name, 1);
	s->usesuffix = enable != 0;
	strncpy(s->suffix, suffix, sizeof s->suffix - 1);
	OK(1);
}

int TELDEVOScannerSymRemove(const char *name)
{
	SYM_OR_FAIL(s, name, 0);
	memset(s, 0, sizeof *s);
	OK(1);
}

/* The configuration block holds 16-bit chars: the name at 0, ten numbers at the even places
 * 32 to 50, the prefix at 52 and the suffix at 116, each text 64 chars at most. */
static void block_to_text(const uint16_t *block, char *text, int size)
{
	int i;
	for (i = 0; i < size - 1 && block[i]; i++)
		text[i] = (char)block[i];
	text[i] = 0;
}

static void text_to_block(const char *text, uint16_t *block)
{
	for (int i = 0; text[i]; i++)
		block[i] = (unsigned char)text[i];
}

static int *sym_number(struct symbology *s, int i)
{
	return &s->codenab + i;
}

int TELDEVOScannerSymGetConfig(uint16_t *block)
{
	char name[32];
	block_to_text(block, name, sizeof name);
	SYM_OR_FAIL(s, name, 0);
	for (int i = 0; i < 10; i++)
		block[32 + 2 * i] = (uint16_t)*sym_number(s, i);
	text_to_block(s->prefix, block + 52);
	text_to_block(s->suffix, block + 116);
	OK(1);
}

int TELDEVOScannerSymSetConfig(uint16_t *block)
{
	char name[32];
	block_to_text(block, name, sizeof name);
	SYM_OR_FAIL(s, name, 1);
	for (int i = 0; i < 10; i++)
		*sym_number(s, i) = block[32 + 2 * i];
	block_to_text(block + 52, s->prefix, sizeof s->prefix);
	block_to_text(block + 116, s->suffix, sizeof s->suffix);
	OK(1);
}
