/*
 * Fills two dropdowns, one with the saved .dat files and one with team counts 1 to 4. Play loads
 * the chosen file, stores it and the team count in GameSet's static fields, and loads the game
 * scene, whose Awake reads them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
    Dropdown dd;
    List<string> options;

    Dropdown ddt;
    List<string> teamCounts = new List<string>(new string[] {"1", "2", "3", "4"});

    void Awake() {
        dd = GameObject.Find("Dropdown").GetComponent<Dropdown>();
        ddt = GameObject.Find("DropdownTeams").GetComponent<Dropdown>();

        options = new List<string>();
        foreach (string file in Directory.GetFiles(Application.persistentDataPath)) {
            if (File.Exists(file) && file.IndexOf(".dat") != -1) {
                string name = Path.GetFileName(file);
                options.Add(name);
            }
        }
        dd.AddOptions(options);
        ddt.AddOptions(teamCounts);
    }

    public void Play() {
        // With no saved set there is nothing to play.
        if (options.Count == 0) {
            return;
        }
        // dd.value indexes options, the same file names that were added to the dropdown, extension
        // included.
        GameSet.selectedSet = SaveLoad.Load(options[dd.value]);
        GameSet.teams = System.Int32.Parse(teamCounts[ddt.value]);
        SceneManager.LoadScene("Game");
    }

    public void Create() {
        SceneManager.LoadScene("Create");
    }

    public void Quit() {
        Application.Quit();
        Debug.Log("Quit");
    }
}
