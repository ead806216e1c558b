/*
 * Drives the menu, editor and game scenes end to end through Program.Run, then reads back what
 * Show prints. Each test gets a fresh folder holding one saved set, "Quiz", in which only the
 * first two questions and answers are filled. Tests therefore expect 100-1 and 100-2 on the board
 * and no 100-3. Run captures the console twice: the output of the commands, including any "show",
 * goes to log, and a final Show gives the screen the run ends on.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The menu, editor and game scenes, driven through the host with typed commands.</summary>
[Collection("engine")]
public class Scenes : IDisposable {
    readonly string dir = Directory.CreateTempSubdirectory().FullName;
    string[] log;

    public Scenes() {
        Application.persistentDataPath = dir;
        string[] questions = new string[25];
        string[] answers = new string[25];
        questions[0] = "Q1";
        questions[1] = "Q2";
        answers[0] = "A1";
        answers[1] = "A2";
        SaveLoad.Save(new GameSet("Quiz", new[] { "T1", "T2", "T3", "T4", "T5" }, questions, answers));
    }

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>Runs the host on commands separated by "; " and returns the screen it ends on.</summary>
    string[] Run(string commands = "") {
        StringWriter o = new StringWriter();
        Console.SetOut(o);
        // Program.Run restarts the engine at Menu with keys and Quitting reset, so every call
        // begins on the menu, even after a Quit.
        Program.Run(new StringReader(commands.Replace("; ", "\n")));
        log = o.ToString().Split(Environment.NewLine);
        // A new writer keeps the final Show apart from the log.
        Console.SetOut(o = new StringWriter());
        Program.Show();
        return o.ToString().Split(Environment.NewLine);
    }

    [Fact]
    public void MenuListsSavedSetsAndTeamCounts() {
        string[] screen = Run();
        Assert.Contains("Dropdown: *Quiz.dat", screen);
        Assert.Contains("DropdownTeams: *1 | 2 | 3 | 4", screen);
    }

    [Fact]
    public void CreateOpensEditorAndExitReturns() {
        Assert.Contains("[SwitchTab]", Run("click Create"));
        Assert.Contains("[Play]", Run("click Create; click Exit"));
    }

    [Fact]
    public void EditorSavesNewSetAndChoosesIt() {
        // The first show prints the editor to log right after it opens, before anything is typed.
        string[] screen = Run("click Create; show; type Title Capitals; type Q100-1 France?; click Save");
        Assert.Contains("Dropdown: *New Set | Quiz.dat", log);
        Assert.Contains("Title: ", log);
        Assert.Contains("Dropdown: New Set | Quiz.dat | *Capitals.dat", screen);
        Assert.Equal("France?", SaveLoad.Load("Capitals.dat").getQuestions()[0]);
    }

    [Fact]
    public void ChoosingSetFillsFieldsAndNewSetEmptiesThem() {
        // Index 0 is New Set and index 1 is Quiz.dat. Switching to the answer tab before show
        // makes A100-1 visible. Picking 0 afterwards is expected to empty the fields again.
        string[] screen = Run("click Create; pick Dropdown 1; click SwitchTab; show; pick Dropdown 0");
        Assert.Contains("Title: Quiz", log);
        Assert.Contains("Topic1: T1", log);
        Assert.Contains("A100-1: A1", log);
        Assert.Contains("Title: ", screen);
        Assert.Contains("A100-1: ", screen);
    }

    [Fact]
    public void DeleteRemovesChosenSet() {
        // Deleting is expected to leave only New Set in the dropdown and remove the file.
        Assert.Contains("Dropdown: *New Set", Run("click Create; pick Dropdown 1; click Delete"));
        Assert.False(File.Exists(Path.Combine(dir, "Quiz.dat")));
    }

    [Fact]
    public void SwitchTabSwapsQuestionsAndAnswers() {
        string[] screen = Run("click Create; click SwitchTab; show; click SwitchTab");
        Assert.Contains("A100-1: ", log);
        Assert.DoesNotContain("Q100-1: ", log);
        Assert.Contains("Q100-1: ", screen);
        Assert.DoesNotContain("A100-1: ", screen);
    }

    [Fact]
    public void PlayOpensBoardWithoutBlankQuestions() {
        // Picking index 1 chooses "2" teams, so Team2 shows and Team3 doesn't, and only team 1
        // holds the turn.
        string[] screen = Run("pick DropdownTeams 1; click Play");
        Assert.Contains("Title: Quiz", screen);
        Assert.Contains("Topic5: T5", screen);
        Assert.Contains("[100-2]", screen);
        Assert.DoesNotContain("[100-3]", screen);
        Assert.Contains("Team2: Team 2 Score : 0", screen);
        Assert.DoesNotContain("Team3: Team 3 Score : 0", screen);
        Assert.Contains("Turn1: turn", screen);
        Assert.DoesNotContain("Turn2: turn", screen);

        // With the set file gone, Play is expected to stay on the menu, and no exception should
        // appear in log.
        File.Delete(Path.Combine(dir, "Quiz.dat"));
        Assert.Contains("[Play]", Run("click Play"));
        Assert.DoesNotContain(log, l => l.Contains("Exception"));
    }

    [Fact]
    public void QuestionButtonOpensPanelThenAnswerButtons() {
        // The show just after the click sees the question but no answer buttons; the buttons are
        // expected only after the wait.
        string[] screen = Run("click Play; click 100-2; show; wait 1");
        Assert.Contains("Question: Q2", log);
        Assert.DoesNotContain("[Correct]", log);
        Assert.Contains("[Correct]", screen);
        Assert.Contains("[Wrong]", screen);
    }

    [Fact]
    public void CorrectShowsAnswerScoresAndKeepsTurn() {
        // After Correct, the answer is expected to show and then go. The cell's button is expected
        // to leave the board, and team 1 is expected to keep the turn with 100 points.
        string[] screen = Run("pick DropdownTeams 1; click Play; click 100-2; wait 1; click Correct; wait 1; show; wait 3");
        Assert.Contains("Question: A2", log);
        Assert.DoesNotContain("Question: A2", screen);
        Assert.DoesNotContain("[100-2]", screen);
        Assert.Contains("Team1: Team 1  Score : 100", screen);
        Assert.Contains("Turn1: turn", screen);
    }

    [Fact]
    public void WrongPassesTurnAndWrapsToTeamOne() {
        // The first Wrong passes the turn to team 2. The second, by team 2, wraps it back to team
        // 1, and 100-1 stays on the board.
        string[] screen = Run("pick DropdownTeams 1; click Play; click 100-1; wait 1; click Wrong; wait 1; show; "
            + "click 100-1; wait 1; click Wrong; wait 1");
        Assert.Contains("Turn2: turn", log);
        Assert.DoesNotContain("Turn1: turn", log);
        Assert.Contains("Turn1: turn", screen);
        Assert.Contains("[100-1]", screen);
    }

    [Theory]
    [InlineData("100-1 Correct; 100-2 Wrong; 100-2 Correct", 100, "Team 1 Team 2 ")]
    [InlineData("100-1 Wrong; 100-1 Correct; 100-2 Correct", 0, "Team 2 ")]
    public void LastQuestionEndsGameAndNamesWinners(string answers, int first, string winners) {
        // The regex expands "100-1 Correct" into "click 100-1; wait 1; click Correct; wait 4". In
        // the second case, team 1 misses 100-1 and team 2 then takes both cells, giving 0 and 200
        // with team 2 alone winning.
        string[] screen = Run("pick DropdownTeams 1; click Play; " + Regex.Replace(answers, @"(\d+-\d) (\w+)", "click $1; wait 1; click $2; wait 4"));
        Assert.Contains("Score1: Team 1  Score : " + first, screen);
        Assert.Contains("Score2: Team 2  Score : " + (200 - first), screen);
        Assert.Contains("Winner: Winner(s) : " + winners, screen);
    }

    [Fact]
    public void EscapeReturnsToMenu() {
        // Escape is expected to return to the menu. Then the game scene is started with no
        // selected set, and after one frame the menu should be loaded with no exception.
        Assert.Contains("[Play]", Run("click Play; key escape"));

        StringWriter o = new StringWriter();
        Console.SetOut(o);
        GameSet.selectedSet = null;
        Engine.Start("Game");
        Engine.Frame();
        Assert.DoesNotContain("Exception", o.ToString());
        Assert.Contains(Engine.Objects, g => g.name == "Play");
    }

    [Fact]
    public void QuitEndsProgram() {
        // Quit ends the loop, so "click Create" never runs and the screen stays on the menu. A
        // "Quit" line is expected in log.
        Assert.Contains("[Play]", Run("click Quit; click Create"));
        Assert.Contains("Quit", log);
    }
}
