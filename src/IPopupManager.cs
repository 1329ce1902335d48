/// <summary>
/// A popup that closes when a click lands on it (ClickDetectorScript).
/// </summary>
public interface IPopupManager
{
    void IPopupManagerOnCloseInvoke();
}
