/*
 * Drives the set editor scene. A dropdown lists the saved .dat files after a "New Set" entry, and
 * picking an entry copies that GameSet's name, 5 topics, 25 questions and 25 answers into the
 * input fields. CreateSet goes the other way: it reads every field into the private arrays, saves
 * the set through SaveLoad and points the dropdown at the set's file. The name field links the two
 * paths, so Delete removes the file for the last loaded or saved name, not the current title text.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Create : MonoBehaviour {
    Dropdown dd;
    List<string> options;

    public GameObject qtab;
    public GameObject atab;

    public GameObject title;
    public GameObject[] Topics = new GameObject[5];
    public GameObject[] Questions = new GameObject[25];
    public GameObject[] Answers = new GameObject[25];

    private string name = "";
    private string[] topics = new string[5];
    private string[] questions = new string[25];
    private string[] answers = new string[25];

    void Awake() {
        dd = GameObject.Find("Dropdown").GetComponent<Dropdown>();

        options = new List<string>();
        options.Add("New Set");
        // Any path containing ".dat" anywhere is listed by its file name with the extension kept,
        // which is the form SaveLoad.Load expects.
        foreach (string file in Directory.GetFiles(Application.persistentDataPath)) {
            if (File.Exists(file) && file.IndexOf(".dat") != -1) {
                string _name = Path.GetFileName(file);
                options.Add(_name);
                Debug.Log(_name);
            }
        }
        dd.AddOptions(options);

        if (options.Count > 0) {
            SelectSet();
        }
    }

    private string GetName() {
        name = title.GetComponent<InputField>().text;
        return name;
    }

    private string[] GetTopics() {
        for (int i=0; i<5;i++) {
            topics[i] = Topics[i].GetComponent<InputField>().text;
        }
        return topics;
    }
    private string[] GetQuestions() {
        for (int i=0; i<25;i++) {
            questions[i] = Questions[i].GetComponent<InputField>().text;
        }
        return questions;
    }
    private string[] GetAnswers() {
        for (int i=0; i<25;i++) {
            answers[i] = Answers[i].GetComponent<InputField>().text;
        }
        return answers;
    }

    public void CreateSet() {
        GameSet gs = new GameSet(GetName(), GetTopics(), GetQuestions(), GetAnswers());
        SaveLoad.Save(gs);

        // Options hold file names, so ".dat" is appended before the lookup. A new name is added
        // and the dropdown rebuilt, an existing one is reused, and either way the dropdown then
        // selects it.
        if (!options.Contains(gs.getName() + ".dat")) {
            options.Add(gs.getName() + ".dat");
            dd.ClearOptions();
            dd.AddOptions(options);
        }
        dd.value = options.IndexOf(gs.getName() + ".dat");

        Debug.Log("saved");
    }

    public void SelectSet() {
        name = dd.options[dd.value].text;
        GameSet gs;
        // A saved set's option text is its file name with extension, while name is reassigned
        // below from the set itself without it.
        if (name == "New Set") {
            gs = new GameSet();
        } else {
            gs = SaveLoad.Load(name);
        }
        name = gs.getName();
        topics = gs.getTopics();
        questions = gs.getQuestions();
        answers = gs.getAnswers();

        title.GetComponent<InputField>().text = name;

        GameObject obj;

        for (int i=0; i<5; i++) {
            obj = Topics[i];
            // A loaded array that is null or shorter than the fixed slot count throws here, and
            // the catch blanks the field so the loop goes on.
            try {
                obj.GetComponent<InputField>().text = topics[i];
            }
            catch (System.Exception) {
                obj.GetComponent<InputField>().text = "";
            }
        }
        for (int i=0; i<25; i++) {
            obj = Questions[i];
            try {
                obj.GetComponent<InputField>().text = questions[i];
            }
            catch (System.Exception) {
                obj.GetComponent<InputField>().text = "";
            }
        }
        for (int i=0; i<25; i++) {
            obj = Answers[i];
            try {
                obj.GetComponent<InputField>().text = answers[i];
            }
            catch (System.Exception) {
                obj.GetComponent<InputField>().text = "";
            }
        }
        Debug.Log(gs);
    }

    public void Delete() {
        SaveLoad.Delete(name);
        // Reloading the scene reruns Awake, so the dropdown is rebuilt without the deleted file.
        SceneManager.LoadScene("Create");
    }

    public void Exit() {
        SceneManager.LoadScene("Menu");
    }

    public void SwitchTab() {
        if (qtab.activeSelf) {
            qtab.SetActive(false);
            atab.SetActive(true);
        } else {
            atab.SetActive(false);
            qtab.SetActive(true);
        }
    }
}
