/// <summary>
/// Shown while a cloud call runs; PopupOption closes it.
/// </summary>
public class PopupConnect : Popup
{
}
