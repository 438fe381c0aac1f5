/*
 * Checks the Audio wrapper against the device by setting each level and reading it back, saving
 * and then reloading it, and passing out-of-range values that must be refused with -1 while the
 * last error names the cause. xUnit builds a new instance for each fact, so the constructor's cold
 * boot runs before every test and no level carries over from an earlier one.
 */
using System;
using AlmeVia;
using Xunit;

public class AudioTests
{
	/// <summary>
	/// Field initialisers run before the constructor body, so this Audio instance exists before the
	/// cold boot below.
	/// </summary>
	private readonly Audio audio = new Audio();

	public AudioTests()
	{
		new TELDEVOSystem().ColdBoot();
	}

	[Fact]
	public void LevelsAreSetAndReadBack()
	{
		Assert.Equal(0, audio.SetGain(7));
		Assert.Equal(0, audio.SetBoost(2));
		Assert.Equal(0, audio.SetVolume(65));
		Assert.Equal(0, audio.SetMasterVolume(90));
		Assert.Equal(0, audio.SetSidetone(3));
		// The headset setters report success with 1 while the level setters report it with 0, so
		// each call's own success code is asserted.
		Assert.Equal(1, audio.SetHeadSet(1));
		Assert.Equal(1, audio.SetHeadSetInt(1));
		// The three record inputs are OR-ed into one mask, and GetRecordIn returns that mask,
		// which is the 261 expected below.
		Assert.Equal(0, audio.SetRecordIn(Audio.RECORDIN_MIC1 | Audio.RECORDIN_LINE | Audio.RECORDIN_BLUE));

		Assert.Equal(new[] { 7, 2, 65, 90, 3, 1, 1, 261 }, new[] { audio.GetGain(), audio.GetBoost(),
			audio.GetVolume(), audio.GetMasterVolume(), audio.GetSidetone(), audio.GetHeadSet(),
			audio.GetHeadSetInt(), audio.GetRecordIn() });
		Assert.Equal("ERROR_NONE", audio.GetLastError());
	}

	[Fact]
	public void LoadBringsBackWhatSaveKept()
	{
		// Each tuple binds one setting's four methods, so the same set, save, reset and load
		// sequence runs over all eight settings.
		var settings = new (Func<int, int> set, Func<int> get, Func<int> save, Func<int> load)[] {
			(audio.SetGain, audio.GetGain, audio.SaveGain, audio.LoadGain),
			(audio.SetBoost, audio.GetBoost, audio.SaveBoost, audio.LoadBoost),
			(audio.SetVolume, audio.GetVolume, audio.SaveVolume, audio.LoadVolume),
			(audio.SetMasterVolume, audio.GetMasterVolume, audio.SaveMasterVolume, audio.LoadMasterVolume),
			(audio.SetSidetone, audio.GetSidetone, audio.SaveSidetone, audio.LoadSidetone),
			(audio.SetHeadSet, audio.GetHeadSet, audio.SaveHeadSet, audio.LoadHeadSet),
			(audio.SetHeadSetInt, audio.GetHeadSetInt, audio.SaveHeadSetInt, audio.LoadHeadSetInt),
			(audio.SetRecordIn, audio.GetRecordIn, audio.SaveRecordIn, audio.LoadRecordIn),
		};
		foreach (var s in settings)
		{
			// Setting 1 and saving, then setting 0 and reading 0, proves the live value changed;
			// Load must then return 1 and bring the saved 1 back.
			s.set(1);
			Assert.Equal(1, s.save());
			s.set(0);
			Assert.Equal(0, s.get());
			Assert.Equal(1, s.load());
			Assert.Equal(1, s.get());
		}
	}

	[Fact]
	public void RefusedLevelReturnsMinusOneAndNamesTheError()
	{
		// A known good volume comes first, so the read at the end can show that the refused 101
		// left it at 40.
		audio.SetVolume(40);
		Assert.Equal(-1, audio.SetVolume(101));
		Assert.Equal("ERROR_INVALID_PARAMETER", audio.GetLastError());
		Assert.Equal(-1, audio.SetRecordIn(8));
		// m_error is read directly here to check the enum value rather than its text.
		Assert.Equal(TELDEVO_LAST_ERROR.ERROR_INVALID_PARAMETER, audio.m_error);
		// The successful read resets m_error to ERROR_NONE, so every call overwrites the last
		// error, reads included.
		Assert.Equal(40, audio.GetVolume());
		Assert.Equal(TELDEVO_LAST_ERROR.ERROR_NONE, audio.m_error);
	}
}
