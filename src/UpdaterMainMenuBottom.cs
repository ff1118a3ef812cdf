/*
 * Every frame, shows the no-ads button while SAVE_DATA.NoADS is 0 and the free-ads button for any
 * other value, so exactly one of the two is active.
 */
using UnityEngine;

public class UpdaterMainMenuBottom : MonoBehaviour
{
    [SerializeField]
    private GameObject buttonNoADS = null;
    [SerializeField]
    private GameObject buttonFreeADS = null;

    // Update is called once per frame
    void Update()
    {
        if (UserData.SAVE_DATA.NoADS == 0)
        {
            buttonNoADS.SetActive(true);
            buttonFreeADS.SetActive(false);
        }
        else
        {
            buttonNoADS.SetActive(false);
            buttonFreeADS.SetActive(true);
        }
    }
}
