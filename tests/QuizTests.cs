/*
 * Plays the quiz scene through the QuizSceneHelper on the main camera. Opening a mode counts a
 * played quiz, dealing shows the cards and a timer, and right answers add a reward that grows with
 * the streak. A wrong answer or an expired timer ends the round, shows the reward screen and saves
 * the results. The private DefaultRevard is read by reflection so expected rewards can be
 * computed, and the last test checks how AnswerController turns card HTML into rich text.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests : Play
{
    static QuizSceneHelper Quiz => Camera<QuizSceneHelper>();

    /// <summary>
    /// DefaultRevard is the base reward: the nth right answer in a row adds the base times n.
    /// </summary>
    static float DefaultRevard => (float)typeof(QuizSceneHelper).GetField("DefaultRevard", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Quiz);

    /// <summary>
    /// Finds a direct child of the card by name and reads its text; First throws if no such child
    /// exists.
    /// </summary>
    static string Shown(GameObject card, string part) =>
        card.transform.Cast<Transform>().First(t => t.gameObject.name == part).GetComponent<Text>().text;

    [Fact]
    public void CharacteristicRoundScoresTheStreakAndEndsOnAWrongAnswer()
    {
        Host.Start("QuizScene");
        Steps("ChooseCharacteristic");
        Assert.Equal("1", SaveSystem.GetString("NumberOfQuizzesPlayed"));
        Assert.Equal("1", SaveSystem.GetString("PlayedAQuizCharacteristics"));
        Assert.Equal(new Vector3(0, 0, 0), Pos("ObjectChooseCharacteristic"));
        Steps("Click");
        Assert.True(Active("SliderTime"));
        // Cards 1 to 4 all carry the drawn card id; index 0 is skipped.
        Assert.All(Quiz.QuizCharCards.Skip(1), c => Assert.Equal(Quiz.RandomNumCard, c.GetComponent<CardsHelper>().IdCard));
        int right = Quiz.ChooseCharacteristiccorrectCards;
        string value(int card) => string.Join(",", new[] { "AtackText", "HPText", "ManaCard", "ValueGold" }.Select(p => Shown(Quiz.QuizCharCards[card], p)));
        // Only the right card shows the true attack, HP, mana and gold, so every other answer must
        // differ from it in at least one of them.
        Assert.All(Enumerable.Range(1, 4).Where(c => c != right), c => Assert.NotEqual(value(right), value(c)));

        // The first right answer adds the base times 1 and the second adds the base times 2; with
        // a base of 100 the totals would be 100, then 300.
        int expected = (int)(DefaultRevard * 1);
        Quiz.SelectAnswerCharacteristic(right);
        Assert.Equal(expected, Quiz.FullReward);
        Engine.Run(3);
        int first = Quiz.FullReward;
        expected = first + (int)(DefaultRevard * 2);
        Quiz.SelectAnswerCharacteristic(Quiz.ChooseCharacteristiccorrectCards);
        Assert.Equal(expected, Quiz.FullReward);
        Assert.Equal(expected.ToString(), Quiz.Revard.text);
        Engine.Run(3);

        // The right index mod 4 plus 1 is always a different answer from 1 to 4 (4 gives 1, 2
        // gives 3), so this answer is wrong.
        Quiz.SelectAnswerCharacteristic(Quiz.ChooseCharacteristiccorrectCards % 4 + 1);
        Engine.Run(1);
        Assert.True(Obj("RewardImg").GetComponent<Animator>().GetBool("Open"));
        // Nothing was saved earlier, so the score is a new best and also the average of one quiz.
        Assert.Equal("Your new record!", Text("RewardText1"));
        Assert.Equal("You scored: " + expected, Text("RewardText2"));
        Assert.Equal("Your average score: " + expected, Text("RewardText3"));
        Assert.Equal(expected, SaveSystem.GetInt("BestResult"));
        Assert.False(Active("SliderTime"));

        // After Restart, the menu shows the best score, average and play count, which proves they
        // were written to disk.
        Restart("MainScene");
        Assert.Equal(expected.ToString(), Text("BestResult"));
        Assert.Equal(expected.ToString(), Text("AverageResult"));
        Assert.Equal("1", Text("PlayedAQuizCharacteristics"));
    }

    [Theory]
    [InlineData("ChooseCharacteristic", "Click", "ObjectChooseCharacteristic")]
    [InlineData("CorrectDescription", "ClickChooseDescription", "ObjectChooseDescription")]
    public void TheTimerEndsTheRound(string open, string deal, string panel)
    {
        // The best of 5000 is not beaten, and the saved average of 2000 drops to 1000, shown as
        // -1000 with the down arrow.
        Save("BestResult", "5000");
        Save("AverageResult", "2000");
        Host.Start("QuizScene");
        Steps(open, deal);
        // Twenty seconds with no answer is enough for the round timer to run out.
        Engine.Run(20);
        Assert.True(Obj("RewardImg").GetComponent<Animator>().GetBool("Open"));
        Assert.Equal("Could be better :)", Text("RewardText1"));
        Assert.Equal("-1000", Text("RewardText4"));
        Assert.Equal("downArrow", Obj("RewardUpDown").GetComponent<Image>().sprite.name);
        Assert.Equal(1000, SaveSystem.GetInt("AverageResult"));
        Assert.Equal(1, SaveSystem.GetInt("NumberOfQuizzesPlayed"));
        Assert.Equal(new Vector3(0, 2000, 0), Pos(panel));
    }

    [Fact]
    public void DescriptionRoundPutsTheRightTextInAnyOfTheFourAnswers()
    {
        Host.Start("QuizScene");
        Steps("CorrectDescription");
        Assert.Equal("1", SaveSystem.GetString("PlayedAQuizDescription"));
        Assert.Equal(new Vector3(0, 0, 0), Pos("ObjectChooseDescription"));
        Steps("ClickChooseDescription");
        var seen = new System.Collections.Generic.HashSet<int>();
        // Thirty right answers in a row; the position of each right text is recorded to show it
        // can land on any of the four answers.
        for (int round = 1; round <= 30; round++)
        {
            int right = Quiz.DescriptioncorrectCards;
            seen.Add(right);
            CardsHelper shown = Quiz.DescripCards[1].GetComponent<CardsHelper>();
            Assert.Equal(Quiz.RandomNumCard, shown.IdCard);
            // The right answer shows the English localized description of the card in slot 1.
            Assert.Equal(Obj("Localization").GetComponent<Localization>().localizationEng[shown.TextBasicDescription], Quiz.Description[right].text);
            // A card whose TextSecondaryDescription is "0" shows ? as its basic description.
            if (shown.TextSecondaryDescription == "0")
                Assert.Equal("?", shown.BasicDescription.text);
            Assert.All(Enumerable.Range(1, 4), i => Assert.NotEqual("", Quiz.Description[i].text));
            // Min caps the multiplier at 10, so round 12 adds the base times 10, the same as round
            // 10.
            int expected = Quiz.FullReward + (int)(DefaultRevard * System.Math.Min(round, 10));
            Quiz.SelectAnswerDescription(right);
            Assert.Equal(expected, Quiz.FullReward);
            Engine.Run(2);
        }
        Assert.Equal(new[] { 1, 2, 3, 4 }, seen.OrderBy(i => i));
        Quiz.SelectAnswerDescription(Quiz.DescriptioncorrectCards % 4 + 1);
        Engine.Run(1);
        Assert.StartsWith("You scored: ", Text("RewardText2"));
        Assert.False(Quiz.ChooseDescription);
    }

    [Theory]
    [InlineData(59999, "Unthinkable!")]
    [InlineData(60000, "Suspiciously -.-")]
    public void RewardTierForHighScores(int score, string tier)
    {
        Host.Start("QuizScene");
        // Fields are set directly instead of played: the best of 100000 is not beaten, and
        // answering 2 when 1 is right ends the round with the set score.
        Quiz.BestResult = 100000;
        Quiz.FullReward = score;
        Quiz.DescriptioncorrectCards = 1;
        Quiz.SelectAnswerDescription(2);
        Engine.Run(1);
        Assert.Equal(tier, Text("RewardText1"));
    }

    [Fact]
    public void AnswerTurnsCardHtmlIntoRichText()
    {
        Host.Start("QuizScene");
        var answer = Obj("Answer").GetComponent<AnswerController>();
        // Each listed span colour maps to a fixed colour name, bold becomes b, and br in any of
        // these forms becomes a newline.
        answer.card_text = "<span style='font-weight:bold;color:#ffffff;'>A</span><br/><span style='font-weight:bold;color:#2f7492;'>B</span><BR/>"
            + "<span style='font-weight:bold;color:#736e80;'>C</span><br><span style='font-weight:bold;color:#c2352d;'>D</span>";
        Steps("Answer.FixText");
        Assert.Equal("<b><color=orange>A</color></b>\n<b><color=blue>B</color></b>\n<b><color=grey>C</color></b>\n<b><color=red>D</color></b>", Text("Answer"));
        // A single span with no break produces no trailing newline.
        Steps("Answer.card_text=<span style='font-weight:bold;color:#479036;'>E</span>", "Answer.FixText");
        Assert.Equal("<b><color=green>E</color></b>", Text("Answer"));
    }
}
