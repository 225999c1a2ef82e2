/*
 * Each test opens a scene with Start or StartGame, drives it with command strings such as stroke,
 * press, type, wait and show, and asserts on the printed tree or on component fields reached
 * through Find. The gesture test also writes a file and switches culture, and undoes both in
 * finally.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using PDollarGestureRecognizer;
using UnityEngine;
using Xunit;

/// <summary>The gesture tool, FingerLine, the hero and the prefabs no script places.</summary>
public class ComponentTests : PlayerTest
{
	/// <summary>
	/// The constrained != uses Object's operator, so destroyed components are skipped; First throws
	/// when no live component of type T exists.
	/// </summary>
	static T Find<T>() where T : Component => Engine.Objects.Select(g => g.GetComponent<T>()).First(c => c != null);

	[Fact]
	public void GestureToolWritesTheTemplateResetsAndGoesBack()
	{
		const string file = "/sdcard/magictouch/testprobe.xml";
		// On a device whose culture writes decimals with a comma.
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// The four stroke points come back shifted by 540 in x, with y taken as 960 minus it:
			// 100.5,200 becomes 640.5,760.
			Assert.Contains("InputCreate/path: " + file, Start("Gesture", "stroke 100.5,200 150,250 200,300 250,350", "type testprobe", "press InputCreate.add", "show"));
			var g = DataGestures.ReadGestureDataString(File.ReadAllText(file));
			// The expected cloud is built through the same Gesture constructor as the loaded
			// template, so both are normalized alike before the comparison.
			var drawn = new Gesture(new[] { new Point(640.5f, 760, 1), new Point(690, 710, 1), new Point(740, 660, 1), new Point(790, 610, 1) }, "");
			Assert.Equal("testprobe", g.Name);
			Assert.Equal(drawn.Points.Select(p => (p.X, p.Y)), g.Points.Select(p => (p.X, p.Y)));
			var line = Find<LineRenderer>();
			Assert.Equal(0, line.positionCount);
			Run("stroke 100,200 150,250 200,300", "type other");
			Assert.Equal(3, line.positionCount);
			Run("stroke 300,300 400,400", "press InputCreate.reset_pattern");
			Assert.Equal((0, ""), (line.positionCount, Find<InputCreate>().inputName.text));
			Run("stroke 300,300 400,400");
			Assert.Equal(2, line.positionCount);
			Assert.Contains("[scene] Main_Menu", Run("press InputCreate.back_MM", "wait 0.1"));
		}
		finally { File.Delete(file); CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void FingerLineSamplesTheHeldMouseEveryRepeatSeconds()
	{
		Start("FingerLine");
		var line = Find<LineRenderer>();
		line.GetComponent<FingerLine>().repeat = 0.5f;
		// Frame 60 holds point 60, (220, 560), printed as -320,-400 after subtracting 540 and 960.
		// The next sample, frame 150, would come after the last point, 139, so only three points
		// are printed.
		string o = Run("stroke " + string.Join(" ", Enumerable.Range(0, 140).Select(i => (100 + 2 * i) + "," + (500 + i))), "wait 2", "show");
		// Sampled 1 s after the press, then every 0.5 s while held (frames 60, 90, 120), in world units.
		Assert.Contains(": -320,-400 -260,-370 -200,-340\n", o);
	}

	[Fact]
	public void HeroWalksToTheTargetStandsWhenPausedAndTakesItsPose()
	{
		StartGame(0, "press PU_List.Play_pressed");
		var hero = Find<Hero>();
		var anim = hero.GetComponent<Animator>();
		(float, int) State() => (hero.transform.position.x, anim.GetInteger("speed"));
		hero.setMove(new Vector3(300, 700, 0));
		Run("wait 0.1");
		// Six frames at 1/60 s move the hero 90 units toward x 300, which is 15 per frame, with
		// speed 1 while it walks right.
		Assert.Equal((90f, 1), State());
		Run("wait 1");
		Assert.Equal((300f, 0), State());
		hero.setMove(new Vector3(-300, 701, 0));
		Run("wait 0.5");
		// A target with y 701 leaves the hero standing at 300, while the same x with y 0 starts it
		// walking left with speed -1.
		Assert.Equal((300f, 0), State());
		hero.setMove(new Vector3(-300, 0, 0));
		Run("wait 0.1");
		Assert.Equal((210f, -1), State());
		Run("press GAME.PauseGame", "wait 0.5", "press GAME.Resume", "wait 0.5");
		// After pause and resume the hero stays at 210 with speed 0 instead of walking on.
		Assert.Equal((210f, 0), State());
		Assert.Equal(-700f, hero.transform.position.y);
		hero.setAttack();
		Assert.True(anim.GetBool("isAttack"));
		hero.setNormal();
		Assert.False(anim.GetBool("isAttack"));
	}

	[Fact]
	public void PowerUpFallsSlowerInSlowMotionShowsItsSumAndLeaves()
	{
		StartGame(0, "press PU_List.Play_pressed");
		var p = s.Place("Power_Up", 0, -600);
		p.GetComponent<Power_Up>().set_PUSoal(new[] { 2, 3, 5 });
		Assert.Contains("Power_Up(Clone)/POWER_SOAL: 2 + 3 = ?", Run("wait 1", "show"));
		// Placed at y -600, it falls 100 units in a normal second but only 20 in slow motion.
		Assert.Equal(-700f, p.position.y, 0.5f);
		Run("press GAME.set_slow", "wait 1");
		Assert.Equal(-720f, p.position.y, 0.5f);
		Run("press GAME.set_Normal", "wait 1");
		Assert.Contains(p.gameObject, Engine.Objects);
		Run("wait 0.5");
		Assert.DoesNotContain(p.gameObject, Engine.Objects);
	}

	[Fact]
	public void QteBonusLandsOpensAndStartsTheTrueFalseRound()
	{
		StartGame(0, "press PU_List.Play_pressed");
		var q = s.Place("qte_bonus", 200, -500);
		Run("wait 1");
		// Dropped at x 200, the bonus ends at x 0 and y -800 a second later, still closed.
		Assert.Equal(0f, q.position.x);
		Assert.Equal(-800f, q.position.y, 0.5f);
		Assert.False(q.GetComponent<Animator>().GetBool("onOpen"));
		Run("wait 0.5");
		Assert.True(q.GetComponent<Animator>().GetBool("onOpen"));
		string o = Run("wait 2", "show");
		Assert.Contains("QTE_Layer/QTE_Question: ", o);
		Assert.Contains("QTE_Layer/QTE_wrongBtn/label: FALSE", o);
		Assert.True(Find<GAME>().QTE_isOn);
		Assert.DoesNotContain(q.gameObject, Engine.Objects);
	}

	[Fact]
	public void TestAnimPlaysItsDestroyAnimation()
	{
		StartGame(0);
		var a = s.Place("TestAnim", 0, 0).GetComponent<Animator>();
		Assert.False(a.GetBool("onDestroy"));
		Run("wait 0.02");
		Assert.True(a.GetBool("onDestroy"));
	}
}
