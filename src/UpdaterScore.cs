using UnityEngine;
using UnityEngine.UI;

public class UpdaterScore : MonoBehaviour
{
    private Text myText;

    void Awake()
    {
        myText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame; ScoreManager.Instance must exist while this is active.
        myText.text = ScoreManager.Instance.GetCurrentScore().ToString();
    }
}
