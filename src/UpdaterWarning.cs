/*
 * Every frame, scans the block group for a BRICK whose column is greater than GetMaxBlockCol() -
 * 1, and shows scrolling warning texts while such a brick exists. Show plays the danger sound only
 * when the state goes from hidden to shown, and it toggles the text objects only when the state
 * changes.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class UpdaterWarning : MonoBehaviour
{
    [SerializeField]
    private Transform[] textWarning = null;
    private bool bShowWarning = false;

    [SerializeField]
    private float fSpeed = -80f;
    private float fPositionX = 600f;

    private void Update()
    {
        bool bShow = false;

        // Every child of the block group must carry a BlockObject; the loop stops at the first
        // brick that qualifies.
        for (int i = 0; i < BlockManager.Instance.GetBlockGroup().transform.childCount; i++)
        {
            BlockObject blockObject = BlockManager.Instance.GetBlockGroup().transform.GetChild(i).GetComponent<BlockObject>();

            if (blockObject.GetCol() > BlockManager.Instance.GetMaxBlockCol() - 1 && blockObject.GetBlockObjectType() == BlockObject.eType.BRICK)
            {
                bShow = true;
                break;
            }
        }

        Show(bShow);

        if (bShowWarning)
        {
            for (int i = 0; i < textWarning.Length; i++)
            {
                // Texts move fSpeed units per second, leftward at the default -80, and jump right
                // by 2 × fPositionX (1200) once they reach -600; for example, x = -601 becomes
                // 599.
                textWarning[i].localPosition = new Vector3(textWarning[i].localPosition.x + Time.deltaTime * fSpeed, textWarning[i].localPosition.y, textWarning[i].localPosition.z);

                if (textWarning[i].localPosition.x <= -fPositionX)
                {
                    textWarning[i].localPosition = new Vector3(textWarning[i].localPosition.x + (fPositionX * 2f), textWarning[i].localPosition.y, textWarning[i].localPosition.z);
                }
            }
        }
    }

    private void Show(bool _bShow)
    {
        // This check runs before bShowWarning is updated, so the sound starts once when the
        // warning appears rather than every frame.
        if (!bShowWarning && _bShow)
            StartCoroutine(PlaySoundWarning());

        if (bShowWarning == _bShow)
            return;

        bShowWarning = _bShow;

        for (int i = 0; i < textWarning.Length; i++)
            textWarning[i].gameObject.SetActive(bShowWarning);
    }

    private IEnumerator PlaySoundWarning()
    {
        SoundData.PlayEff(SoundData.eType.DANGER, false);
        yield break;
    }
}
