using System.Linq;
using UnityEngine;
using Xunit;

// Number and text display: FigureSet2 and FontLetterSet as the screens use them
public class DisplayTests
{
	// the digits on screen of one figure sheet, left to right
	static string Shown(string sheet)
	{
		return string.Concat(Engine.VisibleSprites().Where(s => s.name.StartsWith(sheet + "_")).OrderBy(s => s.x)
			.Select(s => "0123456789,/:%+"[int.Parse(s.name.Substring(sheet.Length + 1))]));
	}

	static float[] Xs(string sheet)
	{
		return Engine.VisibleSprites().Where(s => s.name.StartsWith(sheet + "_")).Select(s => s.x).OrderBy(x => x).ToArray();
	}

	[Fact]
	public void ScoreFigureCountsTowardsItsValueByTheStepAndStopsAtTheMaximum()
	{
		Engine.Reset();
		CommonController.SystemPause = false;
		FigureSet2.InitializePool();
		// the game screen's score (GameUI): font 8, 357 a frame
		FigureSet2 score = FigureSet2.Request();
		score.Initialize(1200, 99999999, 357, 0, 8, "{0:#,0}", false, new Vector2(0f, 0f), 100, 0, true);
		Engine.Frame();
		Assert.Equal("1,200", Shown("gamefigure"));
		// "1,200" is 5 glyphs at 0.21 units each.
		Assert.Equal(5 * 0.21f, score.GetWidth(), 4);

		score.Set(2000);
		string[] seen = Enumerable.Range(0, 4).Select(i => { Engine.Frame(); return Shown("gamefigure"); }).ToArray();
		// 1200 + 357 = 1557, then 1914. The next step would reach 2271, so it stops at 2000.
		Assert.Equal(new[] { "1,557", "1,914", "2,000", "2,000" }, seen);
		score.Set(1000);
		Engine.Frame();
		// Counting down by the same step: 2000 - 357 = 1643.
		Assert.Equal("1,643", Shown("gamefigure"));
		// no step (an upgrade's price of 0 as its step): the new value at once
		score.Set(500, 0);
		Engine.Frame();
		Assert.Equal("500", Shown("gamefigure"));

		score.SetDirect(7);
		Engine.Frame();
		Assert.Equal("7", Shown("gamefigure"));
		Assert.Equal(0.21f, score.GetWidth(), 4);
		score.SetDirect(123456789);
		Engine.Frame();
		// 123456789 is held at the maximum of 99999999, which is 10 glyphs with its commas.
		Assert.Equal("99,999,999", Shown("gamefigure"));
		Assert.Equal(10 * 0.21f, score.GetWidth(), 4);
	}

	[Fact]
	public void FigureShowsValueWithBaseCentredOrRightAligned()
	{
		Engine.Reset();
		CommonController.SystemPause = false;
		FigureSet2.InitializePool();
		// the round target (GameUI): "value/base", centred on its position
		FigureSet2 target = FigureSet2.Request();
		target.Initialize(3, 99999999, 99999999, 10, 9, "{0:#,0}/{1:#,0}", true, new Vector2(0f, 0f), 100, 0, true);
		Engine.Frame();
		Assert.Equal("3/10", Shown("gamefigure"));
		float[] xs = Xs("gamefigure");
		// The centre is x 396 of the 792-wide screen. The 4 glyphs sit 14 pixels apart, so the
		// outer ones are 1.5 steps out.
		Assert.Equal(396f - 14f * 1.5f, xs[0], 1);
		Assert.Equal(396f + 14f * 1.5f, xs[3], 1);
		target.SetWithBase(1500, 2000);
		Engine.Frame();
		Assert.Equal("1,500/2,000", Shown("gamefigure"));

		FigureSet2.Release(target);
		FigureSet2 right = FigureSet2.Request();
		right.Initialize(45, 999, 999, 0, 9, "{0}%", false, true, new Vector2(0f, 0f), 100, 0, true);
		Engine.Frame();
		Assert.Equal("45%", Shown("gamefigure"));
		// Right-aligned, the last glyph's centre lies half a glyph, 7 pixels, left of 396.
		Assert.Equal(396f - 7f, Xs("gamefigure").Last(), 1);
	}

	[Fact]
	public void TextWidthCountsHalfAndFullWidthLettersAndCutsAtTheWidth()
	{
		FontLetterSet.InitializeFont();
		// A half-width letter is 0.12 wide and a kana 0.24.
		Assert.Equal(0.36f, FontLetterSet.GetWidth("AB1"), 4);
		Assert.Equal(0.72f, FontLetterSet.GetWidth("アイウ"), 4);
		// the widest line; a colour code takes no room
		Assert.Equal(0.72f, FontLetterSet.GetWidth("ABCD\n\a6アイウ"), 4);

		// a name in a list unit: scale 0.7 into 1.22
		Assert.Equal("ABCDEFGHIJKLMN", FontLetterSet.CutByWidth("ABCDEFGHIJKLMNOP", 0.7f, 1.22f));
		Assert.Equal("アイウエオカキ", FontLetterSet.CutByWidth("アイウエオカキクケコ", 0.7f, 1.22f));
		// 4 letters and 5 kana: (0.48 + 1.20) * 0.7 = 1.176 fits, and one more kana would not.
		Assert.Equal("AアBイCウDエオ", FontLetterSet.CutByWidth("AアBイCウDエオカキ", 0.7f, 1.22f));
		Assert.Equal("\a6アイウエオカキ", FontLetterSet.CutByWidth("\a6アイウエオカキクケ", 0.7f, 1.22f));
		Assert.Equal("テスト", FontLetterSet.CutByWidth("テスト", 0.7f, 1.22f));
	}

	[Fact]
	public void MessageBreaksIntoLinesByWidthUpToTheLineLimit()
	{
		FontLetterSet.InitializeFont();
		string kana = new string('ア', 100);
		string ascii = new string('A', 50);
		// a dialogue's message: scale 1.1 into 5.4, 4 lines (20 kana or 40 letters a line)
		Assert.Equal(K(20) + "\n" + K(20) + "\n" + K(10), FontLetterSet.FormatByWidth(kana.Substring(0, 50), 1.1f, 5.4f, 4f));
		Assert.Equal(new string('A', 40) + "\n" + new string('A', 10), FontLetterSet.FormatByWidth(ascii, 1.1f, 5.4f, 4f));
		Assert.Equal(string.Join("\n", Enumerable.Repeat(K(20), 4)), FontLetterSet.FormatByWidth(kana, 1.1f, 5.4f, 4f));
		// its own line breaks start a new line; colour codes are kept and take no room
		Assert.Equal("アイ\n\a6" + K(20) + "\n" + K(5), FontLetterSet.FormatByWidth("アイ\n\a6" + K(25), 1.1f, 5.4f, 4f));
		// a sender's name on one line: 17 kana into 4.5, cut at its own line break too
		Assert.Equal(K(17), FontLetterSet.FormatByWidth(K(30), 1.1f, 4.5f, 1f));
		Assert.Equal("アイウ", FontLetterSet.FormatByWidth("アイウ\nエオ", 1.1f, 4.5f, 1f));
	}

	static string K(int count) { return new string('ア', count); }
}
