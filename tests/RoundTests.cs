/*
 * Tests that play a round of the game frame by frame through SceneTest's helpers. Each test builds
 * a fresh world with Round, Make or Obj and advances it with Run, at 1/60 s a frame unless it
 * passes another step. It then checks positions, timer values, shown texts, sprite names and
 * received messages. Pointer input comes from Swipe or Engine.Pointer, and Engine.SetField sets
 * private counters to reach a late case quickly. SceneTest clears the engine and saved PlayerPrefs
 * before each test, and the assembly runs tests one at a time, so nothing carries over between
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : SceneTest
{
	/// <summary>
	/// Filters on activeSelf, so a meter counts as shown by its own flag even when a parent is
	/// inactive.
	/// </summary>
	static string[] Shown(RoundScene r) { return r.Meters.Where(m => m.gameObject.activeSelf).Select(m => m.text).ToArray(); }
	/// <summary>
	/// includeInactive is true so bonsai on inactive objects are listed too. Collect walks depth
	/// first in child order, so index 0 is the first one met in that order.
	/// </summary>
	static MultiFreeCutBonsai[] Bonsai(RoundScene r) { return r.Emitter.GetComponentsInChildren<MultiFreeCutBonsai>(true); }

	[Fact]
	public void RoundEmitsBonsaiThatRiseFallAndStopsAtTimeUp()
	{
		RoundScene r = Round();
		r.Game.StageIndex = 1;
		Run(1);
		Transform first = Bonsai(r)[0].transform;
		Assert.Equal(-6f, first.position.y);
		Assert.InRange(first.position.x, -2f, 2f);
		Assert.Equal(0.01f, first.position.z, 4);
		float top = -6;
		int frames = 1;
		// The loop stops when the bonsai is destroyed, which makes it test false, or at 600
		// frames. Because frames is incremented after each Run, it ends equal to all frames run,
		// the first included.
		for (; first && frames < 600; frames++)
		{
			Run(1);
			// The bonsai may be destroyed in the frame just run, so its position is read only
			// while it still exists.
			if (first) top = Math.Max(top, first.position.y);
		}
		Assert.InRange(top, -4f, 5f);
		Assert.InRange(frames, 60, 500);
		// Round time is expected to run at 1.2 times real time from 30 s. For example, 300 frames
		// is 5 s real, giving 30 - 6 = 24.
		Assert.Equal(30 - frames / 60f * 1.2f, r.Timer.RemainTime, 2);
		Assert.Contains(Bonsai(r), b => Math.Abs(b.transform.position.z - 0.02f) < 1e-4);
		Assert.False(r.Emitter.IsGameEnd());
		// This brings the total to 1510 frames: about 25.17 s real, or 30.2 s of round time, just
		// past the 30 s start.
		Run(1510 - frames);
		Assert.True(r.Timer.IsTimeup);
		Assert.True(r.Emitter.IsGameEnd());
		Run(600);
		// After 600 more frames, no emitted object is left under the emitter.
		Assert.Equal(0, r.Emitter.transform.childCount);
	}

	[Fact]
	public void HeightAndCloudsFollowTheTimeLeft()
	{
		RoundScene r = Round();
		Run(1);
		// One frame in, only the 100km meter is active.
		Assert.Equal(new[] { "100km" }, Shown(r));
		r.Game.SetBackGroundPos(0.1f);
		Assert.All(r.CloudList, c => Assert.Equal(0.5f, c.renderer.material.color.a, 3));
		Assert.Equal(15f, r.Clouds.transform.FindChild("CloudsRoot").position.y, 3);
		r.Game.SetBackGroundPos(1.1f);
		Assert.Equal(0.5f, r.CloudList[0].renderer.material.color.a, 3);
		BGTester tester = Make<BGTester>();
		tester.meter = 500;
		tester.incNum = 100;
		// One frame adds incNum once, taking meter from 500 to 600, and two meters become active.
		Run(1);
		Assert.Equal(new[] { "50km", "55km" }, Shown(r));
		Assert.Equal(600, tester.meter);
	}

	[Fact]
	public void EmitterRules()
	{
		RoundScene r = Round();
		GameObject last = Child(r.Prefabs, "Last");
		last.AddComponent<ParabolaFall>();
		BonsaiEmitter.BonsaiPrefabData data = new BonsaiEmitter.BonsaiPrefabData();
		data.bonsaiPrefab = last;
		data.xPos = BonsaiEmitter.EmmitXPosition.Zero;
		data.time = 10;
		r.Emitter.lastBonsaiPrefabs = new List<BonsaiEmitter.BonsaiPrefabData> { data };
		// A lastSpurtTime of 100, above the round's 30 s, is expected to make the very first
		// emission come from lastBonsaiPrefabs. That is why the clone is named "Last(Clone)".
		r.Emitter.lastSpurtTime = 100;
		Run(1);
		Assert.Equal("Last(Clone)", r.Emitter.GetComponentInChildren<ParabolaFall>().name);

		// With explicit x, y and start velocity, the x is kept as given and random start velocity
		// is off. One frame later the velocity reads -0.296, not the -0.3 passed.
		Vector3? pos = r.Emitter.Create(data, 1.5f, -6f, -0.3f);
		Run(1);
		ParabolaFall fixedFall = r.Emitter.GetComponentsInChildren<ParabolaFall>().Last();
		Assert.Equal(1.5f, pos.Value.x);
		Assert.False(fixedFall.RandomStartVelocity);
		Assert.Equal(-0.296f, fixedFall.StartVelocity, 4);

		// With the timer stopped, 200 frames add no child to the emitter.
		r.Timer.StopTime(true);
		int count = r.Emitter.transform.childCount;
		Run(200);
		Assert.Equal(count, r.Emitter.transform.childCount);

		// After EmmitStop, Create gives null unless overrideStop is set. With overrideStop it
		// still places the bonsai at z 0.01.
		r.Emitter.EmmitStop();
		Assert.Null(r.Emitter.Create());
		Assert.Equal(0.01f, r.Emitter.Create(overrideStop: true).Value.z, 4);
	}

	[Fact]
	public void DownRunsTimeFastAndShakesTheCamera()
	{
		RoundScene r = Round();
		Run(1);
		Transform cam = Camera.main.transform;
		float before = r.Timer.RemainTime;
		r.Timer.Down();
		// 30 frames is 0.5 s real, so a drop of 1.4 to 1.6 s means roughly three times real speed.
		Run(30);
		Assert.True(r.Timer.isDown);
		// Vector3 compares with a 1e-5 tolerance, so any visible shake offset makes this true.
		Assert.True(cam.position != new Vector3(0, 0, -10));
		Assert.InRange(before - r.Timer.RemainTime, 1.4f, 1.6f);
		r.Game.GamePaused = true;
		// One frame runs after pausing before the time is sampled. This way the check does not
		// depend on whether the pause acts within the frame it is set.
		Run(1);
		float paused = r.Timer.RemainTime;
		Run(30);
		Assert.Equal(paused, r.Timer.RemainTime);
		r.Game.GamePaused = false;
		Run(100);
		Assert.False(r.Timer.isDown);
		// 131 frames after Down, the camera is back at its start within Vector3's tolerance.
		Assert.True(cam.position == new Vector3(0, 0, -10));
	}

	[Fact]
	public void UpperRewindsTimeUnderAFadingOverlay()
	{
		RoundScene r = Round();
		Run(60);
		float before = r.Timer.RemainTime;
		r.Timer.Upper();
		// A single frame is enough for the white overlay to appear under Clouds at alpha 0.4.
		Run(1);
		Transform overlay = r.Clouds.transform.FindChild("SpeedWhite(Clone)");
		Assert.Equal(0.4f, overlay.GetComponent<SpriteRenderer>().material.color.a, 3);
		Assert.True(r.Timer.isUpper);
		Run(30);
		Assert.True(r.Timer.RemainTime > before);
		Run(15);
		// 46 frames after Upper the overlay has been destroyed, so it tests false, and the rewind
		// has ended.
		Assert.False(overlay);
		Assert.False(r.Timer.isUpper);
		r.Timer.StopTime(true);
		float stopped = r.Timer.RemainTime;
		Run(30);
		Assert.Equal(stopped, r.Timer.RemainTime);
	}

	[Fact]
	public void SlashingCountsStrokesShowsDigitsAndEndsInPerfectSlash()
	{
		MultiFreeCutBonsai bonsai = HeldBonsai();
		Receiver receiver = bonsai.gameObject.AddComponent<Receiver>();
		// Two strokes from 29 leave 27, shown as the sprite names of the tens and ones digits.
		Swipe(bonsai.transform.position, 2);
		Assert.True(bonsai.transform.FindChild("RemainHit").gameObject.activeSelf);
		Assert.Equal("2", Digit(bonsai, "TenHit"));
		Assert.Equal("7", Digit(bonsai, "OneHit"));
		Assert.InRange(bonsai.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.9f);
		// One splash effect is expected per counted stroke.
		Assert.Equal(2, bonsai.GetComponentsInChildren<SplashEffect>().Length);

		// With SlashCount lowered to 3, one further stroke is expected to finish the cut. The
		// bonsai then sends PefectSlash to itself, hides the digits and disables itself.
		Engine.SetField(bonsai, "SlashCount", 3);
		Swipe(bonsai.transform.position, 1);
		Assert.Equal("PefectSlash;", receiver.got);
		Assert.False(bonsai.transform.FindChild("RemainHit").gameObject.activeSelf);
		Assert.False(bonsai.enabled);
	}

	/// <summary>The round's first bonsai held at the centre by a stopped clock, 29 strokes to cut.</summary>
	static MultiFreeCutBonsai HeldBonsai()
	{
		RoundScene r = Round();
		// Two frames let the first bonsai be emitted before the clock is stopped.
		Run(2);
		MultiFreeCutBonsai bonsai = Bonsai(r)[0];
		r.Timer.StopTime(true);
		// Only x and y move to the centre; z stays at 0.01, the depth the first emitted bonsai
		// gets.
		bonsai.transform.position = new Vector3(0, 0, 0.01f);
		Engine.SetField(bonsai, "SlashCount", 29);
		return bonsai;
	}

	static string Digit(MultiFreeCutBonsai bonsai, string name)
	{
		return bonsai.transform.FindChild("RemainHit").FindChild(name).GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void StrokesWithinSixHundredthsOfASecondOrWithoutReversalDoNotCount()
	{
		MultiFreeCutBonsai bonsai = HeldBonsai();
		// This is the centre of the default 640 by 1136 screen, which Swipe's mapping puts at
		// world origin.
		Vector3 s = new Vector3(320, 568);
		Engine.Pointer(s, false);
		Run(1);
		// Each move lasts one frame, about 0.017 s, so both reversals fall well inside 0.06 s, and
		// the last three moves keep one direction. Only one stroke is expected to count, taking
		// the ones digit from 9 to 8.
		foreach (float dx in new[] { -4f, 4f, -4f, -4f, -4f, -4f })
		{
			s.x += dx;
			Engine.Pointer(s, true);
			Run(1);
		}
		Assert.Equal("8", Digit(bonsai, "OneHit"));
	}

	[Fact]
	public void AFallingBonsaiBelowMinusFiveSendsMissOnce()
	{
		RoundScene r = Round();
		Run(2);
		MultiFreeCutBonsai bonsai = Bonsai(r)[0];
		Receiver receiver = bonsai.gameObject.AddComponent<Receiver>();
		// This position is 0.05 above the -5 line, so two frames are enough for the Miss.
		bonsai.transform.position = new Vector3(0, -4.95f, 0.01f);
		bonsai.GetComponent<ParabolaFall>().StartVelocity = 0.1f;
		Run(2);
		Assert.Equal("Miss;", receiver.got);
		Assert.InRange(bonsai.GetComponent<ParabolaFall>().StartVelocity, -0.15f, -0.14f);
		// 200 more frames add no second Miss, and by then the bonsai has been destroyed.
		Run(200);
		Assert.Equal("Miss;", receiver.got);
		Assert.False(bonsai);
	}

	[Fact]
	public void FirstMultiCutBonsaiOpensTutorialTwoOnce()
	{
		// Round(false) leaves Tutorial2 unset, and the game is expected to store it as 1 within
		// two frames.
		RoundScene r = Round(false);
		Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial2"));
		Run(60);
		TutorialMenu menu = r.ViewRoot.GetComponentInChildren<TutorialMenu>();
		Assert.NotNull(menu);
		Assert.True(r.Game.GamePaused && r.Timer.isStop);
		float left = r.Timer.RemainTime;
		// The clock stays frozen while the menu is open.
		Run(60);
		Assert.Equal(left, r.Timer.RemainTime);
		menu.OnResumeGame();
		Run(200);
		Assert.False(menu);
		Assert.False(r.Game.GamePaused || r.Timer.isStop);
		// 200 frames is 3.33 s real, so a drop of more than 3 s holds even at plain real speed.
		Assert.True(r.Timer.RemainTime < left - 3);
		Assert.Null(r.ViewRoot.GetComponentInChildren<TutorialMenu>());
	}

	[Fact]
	public void UfoMovesRightAndSlashingItStartsTheStaffRoll()
	{
		Round();
		GameObject go = Obj("UFO");
		// The stub's Physics2D.OverlapPointAll sees only CircleCollider2D, so the object needs one
		// to be hit by the pointer.
		Add<CircleCollider2D>(go);
		UFO ufo = Add<UFO>(go);
		int rolls = 0;
		ufo.OnStaffRollHandler = () => rolls++;
		go.SetActive(true);
		Run(10);
		// 10 frames move it 0.1 to the right, 0.01 a frame.
		Assert.Equal(0.1f, go.transform.localPosition.x, 4);
		Swipe(go.transform.position, 1);
		Assert.True(rolls > 0);
	}

	[Fact]
	public void BonsaiSetRemovesItselfOnceEmpty()
	{
		BonsaiSet set = Make<BonsaiSet>();
		GameObject child = Child(set.gameObject, "Bonsai");
		// Two frames with a child leave the set alive; two frames after the child is destroyed, it
		// is gone.
		Run(2);
		Assert.True(set);
		UnityEngine.Object.Destroy(child);
		Run(2);
		Assert.False(set);
	}

	[Fact]
	public void SplashEffectTiltsScalesAndFadesToExactlyZero()
	{
		GameObject go = Obj();
		go.AddComponent<MeshRenderer>();
		Add<SplashEffect>(go, "toScale", 2f);
		go.SetActive(true);
		Run(10);
		float tilt = go.transform.rotation.eulerAngles.z;
		// Quaternion.Euler keeps angles in [0, 360), so a tilt of -45 to 45 degrees reads as 0 to
		// 45 or 315 to 360.
		Assert.True(tilt <= 45 || tilt >= 315);
		Assert.Equal(1f, go.renderer.material.color.a);
		Run(15);
		Assert.Equal(2f, go.transform.localScale.x, 4);
		Assert.InRange(go.renderer.material.color.a, 0.01f, 0.99f);
		Run(20);
		// After 45 frames the alpha is exactly 0, with no small leftover.
		Assert.Equal(0f, go.renderer.material.color.a);
	}

	[Fact]
	public void StartRotationTurnsThirtyDegreesAFrameForUnpausedTime()
	{
		RoundScene r = Round();
		StartRotation spin = Make<StartRotation>();
		// Frames here are 0.125 s long. The five paused frames leave the angle at 60, and five
		// unpaused ones bring it to 120, both read after Euler wraps them.
		Run(2, 0.125f);
		r.Game.GamePaused = true;
		Run(5, 0.125f);
		Assert.Equal(60f, spin.transform.rotation.eulerAngles.z, 3);
		r.Game.GamePaused = false;
		Run(5, 0.125f);
		Assert.Equal(120f, spin.transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void ResultBonsaiDropsThenPlaysItsSound()
	{
		GameObject go = Obj();
		AudioSource dosun = go.AddComponent<AudioSource>();
		Add<ResultBonsai>(go, "Dosun", dosun);
		go.transform.localPosition = new Vector3(0, 3, 0);
		go.SetActive(true);
		// After 6 frames from y 3, the object is between 0.5 and 2.5 and still silent. After 14
		// frames it rests exactly at 0 and the sound plays.
		Run(6);
		Assert.InRange(go.transform.localPosition.y, 0.5f, 2.5f);
		Assert.False(dosun.isPlaying);
		Run(8);
		Assert.Equal(0f, go.transform.localPosition.y);
		Assert.True(dosun.isPlaying);
	}

	[Fact]
	public void FireworkTakesOneOfTheManagersColours()
	{
		Color[] colours = { new Color(1, 0, 0), new Color(0, 0, 1) };
		// Color is a struct without its own Equals, so Contains matches on exact field values.
		Make<FireworkManager>("colors", colours.ToList());
		GameObject go = Obj();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<FireworkRandomColor>();
		go.SetActive(true);
		Run(1);
		Assert.Contains(go.renderer.material.GetColor("_AdditionalColor"), colours);
	}
}
