// The start: in Unity the engine loads the scenes and delivers the clicks; this host does that part.
// It builds each scene as its Unity scene would hold it, starts at "Menu" and reads typed commands,
// one a line, running one frame after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// With an argument, the first one replaces the folder where sets are saved and read. Input
    /// then comes from the console until it ends or the game quits.
    /// </summary>
    public static void Main(string[] args) {
        if (args.Length > 0) {
            Application.persistentDataPath = args[0];
        }
        Run(Console.In);
    }

    /// <summary>
    /// The three builders must be registered before Start, because Start loads "Menu" at once
    /// through Engine.Scenes. A frame follows every command, even one that threw, so a scene asked
    /// for by a click is loaded before the next line is read. A failing command is only logged, and
    /// the loop goes on. Quitting is checked before each read, so once Quit has run, no further
    /// line is read.
    /// </summary>
    public static void Run(TextReader input) {
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Create"] = Editor;
        Engine.Scenes["Game"] = Game;
        Engine.Start("Menu");
        string line;
        while (!Engine.Quitting && (line = input.ReadLine()) != null) {
            try {
                // A line splits into at most three words: the command, the object name and the
                // rest. Text typed into a field can therefore hold spaces: "type Title New Set"
                // gives w[2] = "New Set".
                Command(line.Split(' ', 3));
            } catch (Exception e) {
                Debug.LogException(e);
            }
            Engine.Frame();
        }
    }

    static void Command(string[] w) {
        // An empty line splits into one empty word and lands in default. A command that lacks its
        // name word throws on w[1], and Run logs that.
        switch (w[0]) {
            case "click":
                // A missing or inactive button is reported by Find, and the click is dropped.
                Find<Button>(w[1])?.onClick.Invoke();
                break;
            case "type":
                if (Find<InputField>(w[1]) is InputField f) {
                    // With no third word, the field is emptied.
                    f.text = w.Length > 2 ? w[2] : "";
                }
                break;
            case "pick":
                if (Find<Dropdown>(w[1]) is Dropdown d) {
                    // Dropdown clamps the index to its options and raises onValueChanged only when
                    // the value changes, so picking the current index calls no listener.
                    d.value = int.Parse(w[2]);
                }
                break;
            case "key":
                Engine.Press(w[1]);
                break;
            case "wait":
                // Seconds are turned into frames of Engine.Step: "wait 1" runs Math.Round(1 /
                // 0.01) = 100 frames. Run adds one more frame after the command.
                for (int i = 0; i < Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) / Engine.Step); i++) {
                    Engine.Frame();
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>
    /// GameObject.Find matches only active objects, taking the first in build order, so an object
    /// that is hidden, or sits under a hidden parent, counts as missing. The method prints a note
    /// and returns null when there is no such object or it has no T.
    /// </summary>
    static T Find<T>(string name) where T : class {
        T c = GameObject.Find(name)?.GetComponent<T>();
        if (c == null) {
            Console.WriteLine("No active " + typeof(T).Name + " named " + name);
        }
        return c;
    }

    /// <summary>Prints each active object with a text, input, dropdown or button, in the order built.</summary>
    public static void Show() {
        // The branches are tried in order, so an object that is a button prints as [name] whatever
        // else it holds. Objects with none of these components, such as panels, print nothing. A
        // dropdown marks its chosen option with *: options New Set and Quiz.dat with value 0 print
        // "Dropdown: *New Set | Quiz.dat".
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy)) {
            if (o.GetComponent<Button>() != null) {
                Console.WriteLine("[" + o.name + "]");
            } else if (o.GetComponent<Dropdown>() is Dropdown d) {
                Console.WriteLine(o.name + ": " + string.Join(" | ", d.options.Select((x, i) => (i == d.value ? "*" : "") + x.text)));
            } else if (o.GetComponent<Text>() is Text t) {
                // Newlines become spaces so that each object stays on one output line.
                Console.WriteLine(o.name + ": " + t.text?.Replace("\n", " "));
            } else if (o.GetComponent<InputField>() is InputField f) {
                Console.WriteLine(o.name + ": " + f.text);
            }
        }
    }

    /// <summary>
    /// Maps a board index k from 0 to 24 to a value and a column. For k = 7, (7/5+1)*100 = 200 and
    /// 7%5+1 = 3, giving "200-3". Each run of five indexes shares one value.
    /// </summary>
    static string Cell(int k) => (k / 5 + 1) * 100 + "-" + (k % 5 + 1);

    /// <summary>
    /// The GameObject constructor adds the object to the scene being built. An object made active
    /// still counts as inactive while its parent is hidden.
    /// </summary>
    static GameObject Ui<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() {
        GameObject o = new GameObject(name);
        o.AddComponent<T>();
        if (parent != null) {
            o.transform.SetParent(parent.transform);
        }
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Buttons are built without a parent. A null click leaves onClick with no listener here.
    /// </summary>
    static GameObject Button(string name, Action click = null, bool active = true) {
        GameObject o = Ui<Button>(name, null, active);
        if (click != null) {
            o.GetComponent<Button>().onClick.AddListener(click);
        }
        return o;
    }

    /// <summary>
    /// Objects are built in the order Show prints them. Engine.Load calls Awake only after this
    /// builder returns, so every object here exists by then.
    /// </summary>
    static void Menu() {
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        Ui<Dropdown>("Dropdown");
        Ui<Dropdown>("DropdownTeams");
        Button("Play", menu.Play);
        Button("Create", menu.Create);
        Button("Quit", menu.Quit);
    }

    /// <summary>
    /// Question and answer fields are parented under the two tab objects. Hiding the answers tab
    /// therefore hides all 25 answer fields at once, and only the question fields start active. The
    /// set dropdown calls SelectSet on each change of value.
    /// </summary>
    static void Editor() {
        Create c = new GameObject("Create").AddComponent<Create>();
        Ui<Dropdown>("Dropdown").GetComponent<Dropdown>().onValueChanged.AddListener(c.SelectSet);
        c.title = Ui<InputField>("Title");
        for (int i = 0; i < 5; i++) {
            c.Topics[i] = Ui<InputField>("Topic" + (i + 1));
        }
        c.qtab = new GameObject("Questions");
        c.atab = new GameObject("Answers");
        for (int k = 0; k < 25; k++) {
            c.Questions[k] = Ui<InputField>("Q" + Cell(k), c.qtab);
            c.Answers[k] = Ui<InputField>("A" + Cell(k), c.atab);
        }
        c.atab.SetActive(false);
        Button("Save", c.CreateSet);
        Button("Delete", c.Delete);
        Button("Exit", c.Exit);
        Button("SwitchTab", c.SwitchTab);
    }

    /// <summary>
    /// The team labels, the question panel and the game-over panel start hidden, and their children
    /// are hidden with them. Correct and Wrong have no parent, so they are hidden on their own.
    /// </summary>
    static void Game() {
        GameMain g = new GameObject("GameMain").AddComponent<GameMain>();
        g.title = Ui<Text>("Title").GetComponent<Text>();
        for (int i = 0; i < 5; i++) {
            g.topics[i] = Ui<Text>("Topic" + (i + 1));
        }
        for (int k = 0; k < 25; k++) {
            g.buttons[k] = Button(Cell(k));
        }
        for (int i = 0; i < 4; i++) {
            g.scoreLabels[i] = Ui<Text>("Team" + (i + 1), null, false);
            // Each turn marker is a child of its team label, so it shows only while both are
            // active.
            Ui<Text>("Turn" + (i + 1), g.scoreLabels[i], false).GetComponent<Text>().text = "turn";
        }
        g.qPanel = new GameObject("QuestionPanel");
        g.qPanel.SetActive(false);
        g.questionText = Ui<Text>("Question", g.qPanel);
        g.correctButton = Button("Correct", null, false);
        g.wrongButton = Button("Wrong", null, false);
        g.goPanel = new GameObject("GameOver");
        g.goPanel.SetActive(false);
        for (int i = 0; i < 4; i++) {
            g.endScores[i] = Ui<Text>("Score" + (i + 1), g.goPanel, false);
        }
        g.winnerText = Ui<Text>("Winner", g.goPanel);
    }
}
