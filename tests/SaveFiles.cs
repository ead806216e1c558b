/*
 * Tests saving and loading sets, each against its own temporary folder. The constructor points
 * Application.persistentDataPath at a fresh directory, and Dispose deletes it with its contents.
 * The tests check a full round trip of a set. They check that a file holding another serialized
 * type is refused, while a set saved later under the same file name still loads. They also check
 * that a missing file prints one line and yields an empty set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the "engine" collection run one at a time, so they don't race on the static data path,
/// console and engine state that Scenes also uses.
/// </summary>
[Collection("engine")]
public class SaveFiles : IDisposable {
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public SaveFiles() {
        Application.persistentDataPath = dir;
    }

    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void SavedSetLoadsWithAllItsFields() {
        string[] topics = { "T1", "T2", "T3", "T4", "T5" };
        string[] questions = new string[25];
        string[] answers = new string[25];
        questions[24] = "Q25";
        answers[24] = "A25";
        SaveLoad.Save(new GameSet("Quiz", topics, questions, answers));

        GameSet gs = SaveLoad.Load("Quiz.dat");

        Assert.Equal("Quiz", gs.getName());
        Assert.Equal(topics, gs.getTopics());
        Assert.Equal(questions, gs.getQuestions());
        Assert.Equal(answers, gs.getAnswers());
    }

    [Fact]
    public void FileOfAnotherTypeIsRefused() {
        using (FileStream f = File.Create(Path.Combine(dir, "other.dat"))) {
            new BinaryFormatter().Serialize(f, new List<string> { "x" });
        }
        // Loading the wrong type is expected to throw SerializationException rather than return a
        // set.
        Assert.Throws<SerializationException>(() => SaveLoad.Load("other.dat"));

        SaveLoad.Save(new GameSet("other", new string[5], new string[25], new string[25]));
        Assert.Equal("other", SaveLoad.Load("other.dat").getName());
    }

    [Fact]
    public void MissingFileLogsAndGivesEmptySet() {
        StringWriter log = new StringWriter();
        // Console output is captured so that the test can check the exact line that Load prints.
        Console.SetOut(log);

        GameSet gs = SaveLoad.Load("missing.dat");

        Assert.Equal("File not found", log.ToString().Trim());
        Assert.Equal("", gs.getName());
        Assert.Equal(new string[25], gs.getQuestions());
    }
}
