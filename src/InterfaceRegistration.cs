using UnityEngine;

/// <summary>
/// базовый класс для окна регистрации
/// </summary>
[RequireComponent(typeof(AnimatedPanel))]
public class InterfaceRegistration : MonoBehaviour
{
}
