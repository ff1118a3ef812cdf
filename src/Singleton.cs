/*
 * Generic MonoBehaviour singleton. Instance returns the first scene object of type T, or creates a
 * GameObject named after T. Awake removes later duplicates, while the first instance survives
 * scene loads and runs OnInit. Static fields are separate for each T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static bool mIsQuit = false;

    protected static T mInst;

    public static T Instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = GameObject.FindObjectOfType<T>();

                if (mInst == null)
                {
                    GameObject go = new GameObject(typeof(T).ToString());

                    mInst = go.AddComponent<T>();
                }
            }

            return mInst;
        }
    }

    void Awake()
    {
        T singleton = Instance;

        // A second component of T finds the existing instance and destroys its own GameObject
        // before OnInit can run.
        if (singleton != this.GetComponent<T>())
        {
            GameObject.Destroy(base.gameObject);
            mInst = singleton;
            return;
        }

        base.name = typeof(T).ToString();

        if (Application.isPlaying == true)
        {
            GameObject.DontDestroyOnLoad(base.gameObject);
        }

        OnInit();
    }

    protected virtual void OnInit()
    { }

    void OnApplicationQuit()
    {
        mIsQuit = true;
    }

    void OnDestroy()
    {
        base.StopAllCoroutines();
        base.CancelInvoke();

        // Once OnApplicationQuit has run, destruction leaves mInst set and does not call OnFree.
        if (mIsQuit == true)
        {
            return;
        }

        mInst = null;

        OnFree();
    }

    protected virtual void OnFree()
    { }

}
