/// <summary>
/// Базовый класс окна
/// </summary>
public class Window : UnityEngine.MonoBehaviour
{

}
