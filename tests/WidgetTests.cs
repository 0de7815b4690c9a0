/*
 * Tests for the XIUI widget components, each built on a fresh object with the SceneTest helpers
 * and activated so that its startup runs. Each is then driven by SendMessage input events,
 * property setters or Run frames. The checks read the sprites, labels, colours, colliders and
 * active flags it changes. Active lists the names of the active frames, comma-joined in array
 * order, and Frames gives an object three children a, b and c to use as frame keys. Widgets that
 * count over time are checked against a range midway and an exact value at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class WidgetTests : SceneTest
{
	/// <summary>
	/// Returns an empty string when no frame is active, which the out-of-range and zero cases
	/// expect.
	/// </summary>
	static string Active(params GameObject[] frames) { return string.Join(",", frames.Where(f => f.activeSelf).Select(f => f.name)); }

	static GameObject[] Frames(GameObject parent) { return new[] { Child(parent, "a"), Child(parent, "b"), Child(parent, "c") }; }

	[Fact]
	public void ButtonSwapsSpritesAndLabelColourOnPress()
	{
		GameObject go = Obj();
		UISprite normal = Child(go, "N").AddComponent<UISprite>(), pressed = Child(go, "P").AddComponent<UISprite>();
		UILabel label = Child(go, "L").AddComponent<UILabel>();
		Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
		// The released state is Normal with NormalColor; OnPress true and false swap both which
		// sprite is enabled and the label colour.
		Add<XIUIButton>(go, "Normal", normal, "Pressed", pressed, "TextTarget", label, "NormalColor", red, "PressedColor", blue);
		go.SetActive(true);
		Assert.True(normal.enabled && !pressed.enabled && label.color.Equals(red));
		go.SendMessage("OnPress", true);
		Assert.True(!normal.enabled && pressed.enabled && label.color.Equals(blue));
		go.SendMessage("OnPress", false);
		Assert.True(normal.enabled && !pressed.enabled && label.color.Equals(red));
	}

	[Fact]
	public void ImageButtonShowsTheSpriteOfItsState()
	{
		GameObject go = Obj("Button");
		BoxCollider col = go.AddComponent<BoxCollider>();
		UISprite bg = Child(go, "ButtonBg").AddComponent<UISprite>(), text = Child(go, "ButtonText").AddComponent<UISprite>();
		XIUIImageButton button = Add<XIUIImageButton>(go, "normalBgSprite", "nb", "hoverBgSprite", "hb", "pressedBgSprite", "pb",
			"disabledBgSprite", "db", "normalTextSprite", "nt", "hoverTextSprite", "ht", "pressedTextSprite", "pt", "disabledTextSprite", "dt");
		go.SetActive(true);
		Func<string> shown = () => bg.spriteName + text.spriteName;
		// targetBg is filled from the child named ButtonBg.
		Assert.Same(bg, button.targetBg);
		Assert.Equal("nbnt", shown());
		go.SendMessage("OnHover", true);
		Assert.Equal("hbht", shown());
		go.SendMessage("OnPress", true);
		Assert.Equal("pbpt", shown());
		// Marking the object as hovered makes the release go back to the hover sprites instead of
		// the normal ones.
		UICamera.hoveredObject = go;
		go.SendMessage("OnPress", false);
		Assert.Equal("hbht", shown());
		// Disabling turns the collider off and, on the next hover event, shows the disabled pair.
		button.isEnabled = false;
		Assert.False(col.enabled);
		go.SendMessage("OnHover", false);
		Assert.Equal("dbdt", shown());
	}

	[Fact]
	public void FrameButtonShowsTheFrameOfItsState()
	{
		GameObject go = Obj();
		go.AddComponent<BoxCollider>();
		GameObject[] f = { Child(go, "Normal"), Child(go, "Hover"), Child(go, "Pressed"), Child(go, "Disabled") };
		XIUIFrameButton button = Add<XIUIFrameButton>(go, "Normal", f[0], "Hover", f[1], "Pressed", f[2], "Disabled", f[3]);
		go.SetActive(true);
		Assert.Equal("Normal", Active(f));
		go.SendMessage("OnHover", true);
		Assert.Equal("Hover", Active(f));
		go.SendMessage("OnPress", true);
		Assert.Equal("Pressed", Active(f));
		go.SendMessage("OnPress", false);
		Assert.Equal("Normal", Active(f));
		// Once disabled, hovering shows Disabled in place of Hover.
		button.IsEnabled = false;
		go.SendMessage("OnHover", true);
		Assert.Equal("Disabled", Active(f));

		// A frame left unassigned is skipped and the others still switch.
		GameObject partial = Obj();
		partial.AddComponent<BoxCollider>();
		GameObject[] g = { Child(partial, "Hover"), Child(partial, "Pressed") };
		Add<XIUIFrameButton>(partial, "Hover", g[0], "Pressed", g[1]);
		partial.SetActive(true);
		partial.SendMessage("OnHover", true);
		Assert.Equal("Hover", Active(g));
	}

	[Fact]
	public void FrameShowsOneFrameByNumOrLabel()
	{
		XIUIFrame frame = Make<XIUIFrame>();
		GameObject[] f = Frames(frame.gameObject);
		frame.FrameKeys = f.ToList();
		// Num 1 selects index 1, b, and Label reports its name; setting Label to c moves Num to 2
		// and Category to Label.
		frame.Num = 1;
		Assert.Equal("b", Active(f));
		Assert.Equal("b", frame.Label);
		frame.Label = "c";
		Assert.Equal("c", Active(f));
		Assert.Equal(2, frame.Num);
		Assert.Equal(XIUIFrame.FrameCategory.Label, frame.Category);
		// An out-of-range Num hides every frame, while Label keeps its last name, c.
		frame.Num = 5;
		Assert.Equal("", Active(f));
		Assert.Equal("c", frame.Label);
	}

	[Fact]
	public void ImageGaugeShowsTheFirstNumFrames()
	{
		XIUIImageGauge gauge = Make<XIUIImageGauge>();
		GameObject[] f = Frames(gauge.gameObject);
		gauge.FrameKeys = f.ToList();
		// The gauge shows frames 0 to Num-1: 2 shows a and b, and 0 shows none.
		gauge.Num = 2;
		Assert.Equal("a,b", Active(f));
		gauge.Num = 0;
		Assert.Equal("", Active(f));
	}

	[Fact]
	public void FrameChangerCyclesItsVisibleFramesWithTheSecond()
	{
		GameObject go = Obj();
		List<XIUIFrameChanger.FrameGameObject> keys = new List<XIUIFrameChanger.FrameGameObject>();
		foreach (string name in new[] { "a", "b", "c" })
		{
			XIUIFrameChanger.FrameGameObject key = new XIUIFrameChanger.FrameGameObject();
			key.FrameObject = Child(go, name);
			key.FrameObject.AddComponent<UIWidget>();
			// c is marked not visible, so only a and b take part in the cycle.
			key.IsVisible = name != "c";
			keys.Add(key);
		}
		XIUIFrameChanger changer = Add<XIUIFrameChanger>(go, "frameKeys", keys);
		go.SetActive(true);
		// A frame counts as shown when its widget alpha is 1.
		Func<string> shown = () => string.Join(",", keys.Where(k => k.FrameObject.GetComponent<UIWidget>().alpha == 1).Select(k => k.FrameObject.name));
		Run(1);
		string first = shown();
		// The cycle may start on either visible frame.
		Assert.Contains(first, new[] { "a", "b" });
		// Switching goes by real time, so the loop sleeps and runs frames until the shown frame
		// changes or 1.5 seconds pass.
		DateTime until = DateTime.Now.AddSeconds(1.5);
		while (shown() == first && DateTime.Now < until)
		{
			Thread.Sleep(20);
			Run(1);
		}
		Assert.Equal(first == "a" ? "b" : "a", shown());
		// SetInVisibleAll leaves no frame at alpha 1.
		changer.SetInVisibleAll();
		Assert.Equal("", shown());
	}

	[Fact]
	public void GaugeReadsAndSetsItsSlider()
	{
		UISlider slider = Make<UISlider>();
		XIUIGauge gauge = Make<XIUIGauge>("Target", slider);
		gauge.Value = 0.3f;
		// Value writes through to the slider and reads back from it.
		Assert.Equal(0.3f, slider.value);
		slider.value = 0.8f;
		Assert.Equal(0.8f, gauge.Value);
	}

	[Fact]
	public void GrayOutDarkensAndRestoresWidgetsAndColliders()
	{
		GameObject go = Obj();
		UISprite sprite = Child(go, "S").AddComponent<UISprite>();
		sprite.color = new Color(1, 0.5f, 0, 0.5f);
		BoxCollider col = Child(go, "C").AddComponent<BoxCollider>();
		XIUIGrayOut gray = Add<XIUIGrayOut>(go, "GrayoutRate", 0.5f, "DisableCollider", true);
		go.SetActive(true);
		Run(1);
		gray.GrayoutEffect = true;
		Run(1);
		// With a rate of 0.5 the colour (1, 0.5, 0, 0.5) becomes (0.5, 0.25, 0, 1): RGB is halved
		// and alpha is set to 1.
		Assert.Equal(new Color(0.5f, 0.25f, 0, 1), sprite.color);
		Assert.False(col.enabled);
		gray.GrayoutEffect = false;
		Run(1);
		// Restoring brings back the RGB, while alpha stays at 1 rather than the original 0.5.
		Assert.Equal(new Color(1, 0.5f, 0, 1), sprite.color);
		Assert.True(col.enabled);
	}

	[Fact]
	public void LabelCounterCountsToItsTargetInCountTimeAndStopsOnce()
	{
		GameObject go = Obj();
		UILabel label = go.AddComponent<UILabel>();
		// withCommma groups thousands, matching the #,0 format checked below.
		XIUILabelCounter counter = Add<XIUILabelCounter>(go, "Label", label, "withCommma", true);
		int stops = 0;
		counter.OnCounterStop = () => stops++;
		go.SetActive(true);
		counter.CountTo = 2000000;
		Run(30);
		// Counting goes by time: 30 frames reach roughly half of 2,000,000, and 70 frames in total
		// reach it exactly.
		Assert.InRange(counter.Current, 900000, 1100000);
		Assert.Equal(string.Format("{0:#,0}", counter.Current), label.text);
		Run(40);
		Assert.Equal("2,000,000", label.text);
		// OnCounterStop fires once per target reached, so counting down to 1000 fires it a second
		// time.
		Assert.Equal(1, stops);
		counter.CountTo = 1000;
		Run(70);
		Assert.Equal("1,000", label.text);
		Assert.Equal(2, stops);
	}

	[Fact]
	public void RemainTimeShowsTimeLeftAndFiresTheEndOnce()
	{
		GameObject go = Obj();
		UILabel label = go.AddComponent<UILabel>();
		XIUIRemainTime remain = go.AddComponent<XIUIRemainTime>();
		go.SetActive(true);
		int triggers = 0, ends = 0;
		remain.OnEndTimeTrigger = () => triggers++;
		remain.OnEndTime += () => ends++;
		remain.RemainTime.EndTime = DateTime.Now.AddHours(2);
		Run(1);
		// Two hours ahead shows 01:59:59, because the moment that passes after EndTime is set cuts
		// the display down by a second.
		Assert.Equal("01:59:59", label.text);
		Assert.Equal(0, ends);
		remain.RemainTime.EndTime = DateTime.Now.AddSeconds(-1);
		Run(3);
		Assert.Equal("00:00:00", label.text);
		Assert.Equal(1, triggers);
		// Past the end, OnEndTimeTrigger fired once over the three frames, while OnEndTime fired
		// on each of them, 3 times.
		Assert.Equal(3, ends);
	}

	[Fact]
	public void TextShowsNumOrTextThroughItsFormatAndCountsUp()
	{
		GameObject go = Obj();
		UILabel label = go.AddComponent<UILabel>();
		XIUIText text = Add<XIUIText>(go, "FormatText", "{0}pt");
		go.SetActive(true);
		// Num and Text both go through FormatText: 5 gives 5pt and abc gives abcpt.
		text.Num = 5;
		Assert.Equal("5pt", label.text);
		text.Text = "abc";
		Assert.Equal("abcpt", label.text);
		// With DelayTime 1, the number counts toward 15: after 30 frames it shows 8 to 12, and
		// after 70 it shows 15.
		text.DelayTime = 1;
		text.Num = 15;
		Run(30);
		Assert.InRange(int.Parse(label.text.Replace("pt", "")), 8, 12);
		Run(40);
		Assert.Equal("15pt", label.text);
	}

	[Fact]
	public void TweenAnimatorStartsItsTweensAfterTheScaledDelay()
	{
		GameObject go = Obj();
		TweenPosition tween = Add<TweenPosition>(go, "to", new Vector3(10, 0, 0));
		XIUITweenAnimator animator = Add<XIUITweenAnimator>(go, "PositionAnimator", tween, "StartDelay", 0.2f);
		go.SetActive(true);
		// Init(3) scales the 0.2 start delay; the scaled delay outlasts 30 frames but not 40, and
		// until it ends the tween stays disabled and the position is untouched.
		animator.Init(3);
		Run(30);
		Assert.False(tween.enabled);
		Assert.Equal(0f, go.transform.localPosition.x);
		Run(10);
		Assert.True(tween.enabled);
		// Ten frames after starting, x has moved only a little of the way toward 10.
		Assert.InRange(go.transform.localPosition.x, 0.1f, 1f);
	}

	[Fact]
	public void VisibleHidesItsTargetFromAwakeAndShowsItOnRequest()
	{
		GameObject go = Obj();
		GameObject target = Child(go, "Target");
		XIUIVisible visible = Add<XIUIVisible>(go, "Target", target);
		go.SetActive(true);
		// Awake hides the Target at once.
		Assert.False(target.activeSelf);
		visible.IsVisible = true;
		Assert.True(target.activeSelf && visible.IsVisible);
		visible.IsVisible = false;
		Assert.False(target.activeSelf);

		// Set before Awake with no Target: kept, and applied to its own object once loaded.
		GameObject own = Obj();
		own.AddComponent<XIUIVisible>().IsVisible = true;
		own.SetActive(true);
		Assert.True(own.activeSelf);
	}

	[Fact]
	public void ToStringJoinsWithoutNullsAndRejectsNullSourceOrEmptySeparator()
	{
		// Nulls are skipped and the other items are joined with the separator, for typed and
		// untyped sequences alike.
		Assert.Equal("1,2", new int?[] { 1, null, 2 }.ToString(","));
		Assert.Equal("a-1", ((IEnumerable)new ArrayList { "a", null, 1 }).ToString("-"));
		// A null source and an empty separator both throw ArgumentException.
		Assert.Throws<ArgumentException>(() => ((int[])null).ToString(","));
		Assert.Throws<ArgumentException>(() => ((IEnumerable)null).ToString(","));
		Assert.Throws<ArgumentException>(() => new[] { 1 }.ToString(""));
	}
}
