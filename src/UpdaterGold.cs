using UnityEngine;
using UnityEngine.UI;

public class UpdaterGold : MonoBehaviour
{
    private Text myText;

    private void Awake()
    {
        myText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so gold changes appear without any event.
        myText.text = UserData.GOLD.ToString();
    }
}
