using UnityEngine;

/// <summary>
/// Base of every popup.
/// </summary>
public class Popup : MonoBehaviour
{
    protected virtual void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// For close buttons and code.
    /// </summary>
    public void PopupClose()
    {
        Close();
    }
}
