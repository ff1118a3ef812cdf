using UnityEngine;
using UnityEngine.UI;

public class UpdaterHighScore : MonoBehaviour
{
    private Text myText;

    private void Awake()
    {
        myText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame from the saved high score.
        myText.text = UserData.HIGHSCORE.ToString();
    }
}
