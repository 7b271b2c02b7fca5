/*
 * Boot screen that loads scene 1 in the background with activation held back and animates a
 * progress bar toward the load progress in Update. Once the bar reaches 100 it is swapped for a
 * start button, and StartGame then lets the loaded scene activate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {
    public Image progressBar;
    public Text progressText;

    public GameObject startBtn;
    public GameObject progress;

    AsyncOperation op;

    int displayProgress;
    int toProgress;

    bool isLoading;


    // Use this for initialization
    void Start() {
        PlayLogo();
    }
	
	// Update is called once per frame
	void Update () {
        if (isLoading) {
            // With activation disallowed, Unity's async load stops at 0.9. Below that, the bar
            // chases progress*100 by one percent per frame (0.45 gives a target of 45); at 0.9 or
            // more, the target becomes 100.
            if (op.progress < 0.9f) {
                toProgress = (int)(op.progress * 100);

                if (displayProgress < toProgress) {
                    ++displayProgress;
                    SetLoadingPercentage(displayProgress);
                }
            }
            else {
                toProgress = 100;
                SetLoadingPercentage(displayProgress);
                if (displayProgress < toProgress) {
                    ++displayProgress;
                    SetLoadingPercentage(displayProgress);
                }

                if (displayProgress >= 100) {
                    isLoading = false;
                    startBtn.SetActive(true);
                    progress.SetActive(false);
                }
            }
        }
	}

    public void StartGame() {
        // Relies on op, which PlayLogo sets from Start.
        op.allowSceneActivation = true;
    }

    void PlayLogo() {
        op = SceneManager.LoadSceneAsync(1);
        op.allowSceneActivation = false;

        isLoading = true;
    }

    void SetLoadingPercentage(int progress) {
        progressBar.fillAmount = progress / 100f;
        progressText.text = "Loading..." + progress + "%";
    }
}
