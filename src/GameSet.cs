/*
 * Holds one quiz set: a name plus 5 topics, 25 questions and 25 answers, with questions and
 * answers indexed row*5+column. The static fields carry the menu's chosen set and team count into
 * the game scene and are not serialized with a set.
 */
using System;
using UnityEngine;

[Serializable]
public class GameSet {
    public static GameSet selectedSet = null;
    public static int teams = 1;

    private string name;
    private string[] topics;
    private string[] questions;
    private string[] answers;

    public GameSet() {
        name = "";
        topics = new string[5];
        questions = new string[25];
        answers = new string[25];
    }

    public GameSet(string name, string[] topics, string[] questions, string[] answers) {
        this.name = name;
        this.topics = topics;
        this.questions = questions;
        this.answers = answers;
    }

    public string getName() {
        return name;
    }
    public string[] getTopics() {
        return topics;
    }
    public string[] getQuestions() {
        return questions;
    }
    public string[] getAnswers() {
        return answers;
    }
}
