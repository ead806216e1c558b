/*
 * Runs a quiz board for the set chosen in the menu, with the host marking each answer right or
 * wrong. A tile click starts the Question coroutine, which animates the panel, waits for Answer to
 * set answered, then updates scores and hides the tile on a correct answer. The turn passes to the
 * next team only after a wrong answer. When no tile is left active, GameOver shows the final
 * scores and winners.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMain : MonoBehaviour {
    private GameSet gs;

    public GameObject[] buttons = new GameObject[25];
    public GameObject[] topics = new GameObject[5];
    public GameObject[] scoreLabels = new GameObject[4];
    public GameObject[] endScores = new GameObject[4];
    public Text title;

    private bool answered;
    private bool correct;
    private bool bPressed;

    public int[] teamScores;
    private int currentTeam;
    private int score;

    public GameObject correctButton;
    public GameObject wrongButton;

    public GameObject qPanel;
    public GameObject questionText;
    public GameObject goPanel;
    public GameObject winnerText;

    void Awake() {
        gs = GameSet.selectedSet;
        teamScores = new int[GameSet.teams];

        // Child 0 of a score label marks the team whose turn it is, starting with team 1.
        for (int i=0; i<GameSet.teams; i++) {
            scoreLabels[i].SetActive(true);
            scoreLabels[i].GetComponent<Text>().text = "Team " + (i + 1) + "\nScore : 0";
        }
        scoreLabels[0].transform.GetChild(0).gameObject.SetActive(true);

        if (gs == null) {
            SceneManager.LoadScene("Menu");
            return;
        } else {
            title.text = gs.getName();
        }

        string[] q = GameSet.selectedSet.getQuestions();
        int i2 = 0;
        // Buttons map to questions by array position, so a tile whose question is null or empty is
        // hidden. Each foreach iteration has its own fObject, so every listener passes its own
        // button's name.
        foreach (GameObject fObject in buttons) {
            if (q[i2] == "" || q[i2] == null) {
                fObject.SetActive(false);
            } else {
                fObject.GetComponent<Button>().onClick.AddListener(() => buttonPressed(fObject.name));
            }
            i2++;
        }

        int i3 = 0;
        foreach (GameObject fObject in topics) {
            fObject.GetComponent<Text>().text = gs.getTopics()[i3];
            i3++;
        }

        correctButton.GetComponent<Button>().onClick.AddListener(() => Answer(1));
        wrongButton.GetComponent<Button>().onClick.AddListener(() => Answer(0));
    }

    private void Update() {
        if (Input.GetKeyDown("escape")) {
            End();
        }
    }

    public void buttonPressed(string name) {
        // bPressed ignores further tile clicks until the Question coroutine clears it at its end.
        if (!bPressed) {
            bPressed = true;
            Debug.Log(name);
            score = int.Parse(name.Substring(0, 3));
            StartCoroutine(Question(name));
        }
    }

    private IEnumerator Question(string name) {
        int top = 200;
        int left = 300;
        qPanel.SetActive(true);
        RectTransform qp = qPanel.GetComponent<RectTransform>();


        // The first three characters of the button name give the points, the first gives the row
        // and the last gives the column. For a name starting "300" and ending "4", the question
        // index is (3-1)*5+(4-1) = 13.
        int row = int.Parse(name.Substring(0, 1));
        int column = int.Parse(name.Substring(name.Length - 1, 1));
        questionText.GetComponent<Text>().text = gs.getQuestions()[(row - 1) * 5 + (column - 1)];

        // top drops by 2 from 200 and left drops by 3 from 300, so both reach 0 together after 100
        // steps, and the panel grows until its offsets are zero.
        while (top != 0) {
            top -= 2;
            left -= 3;

            qp.offsetMin = new Vector2(left, qp.offsetMin.y);
            qp.offsetMax = new Vector2(-left, qp.offsetMax.y);
            qp.offsetMax = new Vector2(qp.offsetMax.x, -top);
            qp.offsetMin = new Vector2(qp.offsetMin.x, top);

            yield return new WaitForSecondsRealtime(0.01f);
        }

        

        correctButton.SetActive(true);
        wrongButton.SetActive(true);
        // This loop checks answered every 0.1 s.
        while (!answered) {
            yield return new WaitForSecondsRealtime(0.1f);
        }
        correctButton.SetActive(false);
        wrongButton.SetActive(false);

        if (correct) {
            questionText.GetComponent<Text>().text = gs.getAnswers()[(row - 1) * 5 + (column - 1)];
            yield return new WaitForSecondsRealtime(3f);
        }

        UpdateScores();
        qPanel.SetActive(false);
        if (correct) {
            GameObject.Find(name).SetActive(false);
        }
        answered = false;

        bool end = true;
        foreach (GameObject fObject in buttons) {
            if (fObject.activeSelf) {
                end = false;
                break;
            }
        }
        if (end) {
            GameOver();
        }

        bPressed = false;
    }

    /// <summary>
    /// A correct answer adds the tile's points and keeps the turn. A wrong answer moves the marker
    /// to the next team and wraps around, so with three teams, index 2 goes to 0.
    /// </summary>
    private void UpdateScores() {
        if (correct) {
            teamScores[currentTeam] += score;
        } else {
            scoreLabels[currentTeam].transform.GetChild(0).gameObject.SetActive(false);
            if (currentTeam == teamScores.Length - 1) {
                currentTeam = 0;
            } else {
                currentTeam += 1;
            }
            scoreLabels[currentTeam].transform.GetChild(0).gameObject.SetActive(true);
        }

        for (int i=0; i<GameSet.teams; i++) {

            scoreLabels[i].GetComponent<Text>().text = "Team " + (i + 1) + "\n Score : " + teamScores[i];
        }
    }

    public void Answer(int i) {
        // -1 leaves answered unset, so the coroutine keeps waiting.
        if (i == -1) {
            return;
        } else {
            answered = true;
            if (i == 1) {
                correct = true;
            } else {
                correct = false;
            }
        }
    }

    private void GameOver() {
        goPanel.SetActive(true);

        for (int i=0; i<GameSet.teams; i++) {
            endScores[i].SetActive(true);
            endScores[i].GetComponent<Text>().text = "Team " + (i + 1) + "\n Score : " + teamScores[i];
        }

        bool[] tied = new bool[GameSet.teams];
        int max = 0;
        // Marks every team at the highest score. Clearing the first teams-1 entries is enough,
        // because only indices below i can be marked yet. Scores 100, 300, 300 end with teams 2
        // and 3 marked.
        for (int i=0; i<GameSet.teams; i++) {
            if (max == teamScores[i]) {
                tied[i] = true;
            } else if (max < teamScores[i]) {
                max = teamScores[i];
                System.Array.Clear(tied, 0, GameSet.teams-1);
                tied[i] = true;
            }
        }

        string winners = "Winner(s) : ";
        for (int i=0; i<GameSet.teams; i++) {
            if (tied[i]) {
                winners += "Team " + (i+1) + " ";
            }
        }
        winnerText.GetComponent<Text>().text = winners;


        Debug.Log("GameOver");
    }

    public void End() {
        SceneManager.LoadScene("Menu");
    }
}
