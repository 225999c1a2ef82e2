/*
 * Plays the game scene by drawing the strokes listed in Strokes. The tests find robots under
 * Enemy_Parent, read each robot's answer off its labels with Answer, wait for one to reach the hit
 * zone and draw that digit. They then check robot states, score, coins, combo text and the
 * tutorial's step counter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Drawing answers in the game scene, the tutorial and the recognizer read through the game.</summary>
public class DrawTests : PlayerTest
{
	// The digits 0-9, then a scribble that is no digit; then a 5 with its end hooked back
	// along itself (no crossing).
	static readonly string[] Strokes = {
		"stroke 560,892 543,889 518,891 495,885 481,865 465,843 446,822 435,792 431,754 425,718 421,681 429,636 446,589 464,552 495,521 545,504 590,519 617,558 637,598 653,635 658,676 654,719 652,752 649,779 637,809 622,836 612,853 598,867 577,883 558,895",
		"stroke 540,895 543,884 539,879 537,872 541,859 542,847 538,840 538,828 543,809 541,796 537,784 540,765 543,743 540,728 537,712 541,690 543,669 538,655 538,638 542,617 542,601 537,591 539,575 543,559 540,550 537,543 541,530 543,519 539,514 538,507",
		"stroke 425,797 435,813 439,835 450,854 472,865 496,876 518,888 549,888 586,877 616,861 638,836 657,796 656,750 631,715 602,680 575,642 543,610 504,587 471,559 444,527 420,503 452,509 487,507 522,504 547,508 569,511 596,508 620,507 636,511 655,513",
		"stroke 417,828 432,842 442,861 457,876 483,881 510,886 533,892 564,886 600,868 627,845 639,814 639,770 617,731 575,712 527,706 572,703 616,684 642,656 655,614 650,569 626,538 591,523 560,510 533,502 502,507 474,516 456,522 440,532 421,551 407,568",
		"stroke 592,505 595,522 591,547 589,571 593,590 594,615 590,648 590,679 595,709 593,747 589,790 592,830 595,871 578,876 549,840 526,798 501,759 470,726 445,690 425,651 429,633 461,638 497,636 532,632 558,635 581,638 608,634 632,632 649,636 668,637",
		"stroke 644,895 626,892 600,896 575,898 555,894 528,893 494,897 462,897 438,884 436,847 431,809 432,763 434,713 473,726 518,739 570,729 615,706 641,675 654,631 653,584 630,549 596,529 565,514 536,505 504,509 474,519 456,526 439,538 421,559 407,576",
		"stroke 618,895 599,892 574,895 548,894 529,881 508,863 482,846 462,819 449,783 435,747 423,709 423,662 429,612 436,568 463,531 512,506 562,507 601,533 634,566 652,604 638,644 605,675 576,692 548,698 515,698 486,691 467,676 452,659 437,643 428,624",
		"stroke 410,895 427,892 438,896 452,898 473,894 493,893 508,897 531,897 560,892 585,894 609,898 641,895 672,889 655,863 638,836 628,802 616,770 597,745 584,717 576,685 563,661 547,641 539,617 533,593 522,578 511,564 508,545 503,529 493,519 486,507",
		"stroke 631,843 614,855 589,874 563,890 539,893 509,884 474,871 447,844 449,798 468,758 503,732 550,702 601,671 639,636 646,584 612,536 563,506 504,516 458,546 432,584 441,632 468,670 507,689 544,705 571,727 595,748 619,766 630,789 629,819 629,845",
		"stroke 644,830 631,839 611,856 591,872 576,881 553,891 520,895 490,885 465,864 436,840 420,807 436,765 474,733 512,717 555,720 601,738 638,766 649,812 641,835 644,788 642,749 636,716 637,679 639,644 635,618 631,595 634,568 635,543 630,527 629,507",
		"stroke 540,713 576,745 606,784 637,826 611,846 551,839 481,829 437,781 486,710 543,647 602,582 549,556 466,603 542,674 628,741 587,817 490,864 409,846 439,747 482,651 523,568 571,506 631,555 666,617 671,685 609,697 557,686 508,675 456,670 408,663",
		"stroke 644,895 626,892 600,896 575,898 555,894 528,893 494,897 462,897 438,884 436,847 431,809 432,763 434,713 473,726 518,739 570,729 615,706 641,675 654,631 653,584 630,549 596,529 565,514 536,505 504,509 474,519 456,526 439,538 421,559 407,576 415,562 430,545 445,530",
	};

	/// <summary>
	/// Covers live and dead robots alike, but only those parented to an object named Enemy_Parent;
	/// a robot with no parent drops out because parent?.name gives null.
	/// </summary>
	static MOMON[] Robots() => Engine.Objects.Select(g => g.GetComponent<MOMON>()).Where(m => m != null && m.transform.parent?.name == "Enemy_Parent").ToArray();

	// The answer as the player reads it from the robot: a + b, or a ? c on an X robot.
	static int Answer(MOMON m)
	{
		int a = int.Parse(m.MOMON_SOAL.text), b = int.Parse(m.MOMON_SOAL_2.text);
		// With the question mark shown the answer is b minus a, so 3?5 gives 2. Otherwise it is
		// the last digit of the sum, so 8+4 gives 2 and 3+4 gives 7.
		return m.MOMON_Q_MARK.gameObject.activeSelf ? b - a : (a + b) % 10;
	}

	void Draw(int digit) => Run("wait 0.1", Strokes[digit], "wait 0.1");

	// Waits for a live robot in the hit zone (local y below -300) and returns the lowest.
	MOMON NextInZone()
	{
		MOMON m;
		// Polls every 0.1 s with no limit; the lowest robot is the one with the most negative
		// local y.
		while ((m = Robots().Where(r => r.get_State() == 0 && r.transform.localPosition.y < -300).OrderBy(r => r.transform.localPosition.y).FirstOrDefault()) == null)
			Run("wait 0.1");
		return m;
	}

	[Fact]
	public void DrawingAnswersDestroysRobotsUntilOneLands()
	{
		StartGame(0, "press PU_List.Play_pressed");
		MOMON armored = null;
		bool xDone = false;
		int kills = 0, combos = 0, draws = 0;
		var game = Engine.Objects.Select(g => g.GetComponent<GAME>()).First(c => c != null);
		// Runs until an armored robot has been seen and is gone, and a type 2 robot has been
		// destroyed.
		while (armored is null || Engine.Objects.Contains(armored.gameObject) || !xDone)
		{
			var m = NextInZone();
			int d = Answer(m), type = m.get_type();
			// Every live zone robot sharing the answer is counted as hit by the one stroke.
			// Armored ones (type 1) are left out of the kills.
			var hit = Robots().Where(r => r.get_State() == 0 && r.transform.localPosition.y < -300 && Answer(r) == d).ToArray();
			int normal = hit.Count(r => r.get_type() != 1);
			kills += normal;
			// Every kill after the first of a chain (kills less than 5 s apart) is a combo and pays 5 more.
			combos += game.comboNum == 0 ? System.Math.Max(0, normal - 1) : normal;
			Draw(d);
			if (++draws == 2) Assert.Contains("combo_parent/combo(Clone): COMBO X2", Run("show"));
			if (type == 1)
			{
				Assert.Contains(m.gameObject, Engine.Objects);
				// A hit armored robot stays alive as a plain type 0 robot. It keeps the loop going
				// until a later stroke kills it.
				Assert.Equal((0, 0), (m.get_State(), m.get_type()));
				armored ??= m;
			}
			else
			{
				Assert.NotEqual(0, m.get_State());
				xDone |= type == 2;
			}
			Assert.True(draws < 80);
		}
		string o = Run("wait 1.5", "show");
		Assert.Contains("Canvas/ScoreBoard: " + kills + "\n", o);
		// Each kill pays 2 coins and each combo 5, so 10 kills with 4 combos read 40.
		Assert.Contains("Canvas/coins_text: " + (2 * kills + 5 * combos) + "\n", o);
		Assert.DoesNotContain("Oh No!", o);
		// With no more strokes a robot lands within 12 s and the defeat dialog appears.
		Assert.Contains("Dialog/message_txt: Oh No!You are Defeated!", Run("wait 12", "show"));
	}

	[Fact]
	public void TutorialWalksItsStepsAndTurnsItselfOff()
	{
		Assert.Contains("Canvas/Tutorial/dialog_welcome", Start("Main_Menu", "wait 3.5", "press Main_Menu.Play_Game", "wait 0.1", "show"));
		var t = Engine.Objects.Select(g => g.GetComponent<Tutorial>()).First(x => x != null);
		// Touches up to 400 times until the tutorial reaches step, and fails if it still has not.
		void To(int step)
		{
			for (int i = 0; i < 400 && t.getState() != step; i++) Run("touch");
			Assert.Equal(step, t.getState());
		}
		// Lists every robot as a?b or a+b in Robots order, so an exact match also pins the robot
		// count to one.
		string Sum() => string.Join(" ", Robots().Select(m => m.MOMON_SOAL.text + (m.MOMON_Q_MARK.gameObject.activeSelf ? "?" : "+") + m.MOMON_SOAL_2.text));
		To(2); Run("press PU_List.buyOrUse_PU 0");
		To(4); Run("press Mission.progress");
		To(6); Run("press Mission.close");
		To(8); Run("press PU_List.Play_pressed");
		To(13); Assert.Equal("3+4", Sum()); Draw(7);
		To(16); Assert.Equal("8+4", Sum()); Draw(2);
		To(19); Assert.Equal("3?5", Sum()); Draw(2);
		To(22); Assert.Equal("7+2", Sum()); Draw(9);
		// Drawing 9 for 7+2 leaves the tutorial at step 22 with one robot still standing, whose
		// answer the next stroke draws.
		Assert.Equal(22, t.getState());
		Draw(Answer(Robots().Single()));
		To(25); Assert.Equal("7+4", Sum());
		To(27); Run("press Ingame_PU.PU_Pressed 0");
		To(29); Draw(1);
		// The statement 2 + 4 = 7 is false, so the FALSE button is pressed.
		To(32); Assert.Contains("QTE_Question: 2 + 4 = 7", Run("show"));
		Run("press GAME.Wrong_Answer");
		To(35); Assert.Contains("Mission/title_txt: MISSION COMPLETE", Run("show"));
		Run("press Mission.close", "press Mission.close");
		To(36); Assert.Contains("[scene] Main_Menu", Run("touch"));
		Assert.False(Saved().Tutorial_on);
	}

	// Each digit's stroke destroys a robot in the zone carrying that answer, and each next stroke still starts
	// after a hit cleared the line (myPoints null); robots above the zone carrying it are left; a scribble hits nothing.
	// Only real crossings count: the hooked 5 is a 5.
	[Fact]
	public void EachDigitStrokeHitsItsAnswerInTheZoneAndAScribbleNothing()
	{
		StartGame(0, "press PU_List.Play_pressed");
		int above = 0;
		// Pairs digit strokes 0 to 9 with their own digit, then the hooked 5 (stroke 11) with 5;
		// stroke 10, the scribble, is kept for the end.
		foreach (var (k, d) in Enumerable.Range(0, 10).Select(i => (i, i)).Append((11, 5)))
		{
			var m = NextInZone();
			var high = Robots().Where(r => r.transform.localPosition.y > -150).ToArray();
			// Gives the zone robot and every robot above local y -150 the values 0, d, d, so all
			// of them carry the drawn answer.
			foreach (var r in high.Append(m)) r.set_Var(new[] { 0, d, d });
			Draw(k);
			Assert.True(m.get_State() != 0, "stroke " + k);
			Assert.All(high, r => Assert.Equal(0, r.get_State()));
			above += high.Length;
		}
		Assert.True(above > 0);
		NextInZone();
		var live = Robots().Where(r => r.get_State() == 0).ToArray();
		Draw(10);
		Assert.All(live, r => Assert.Equal(0, r.get_State()));
	}
}
