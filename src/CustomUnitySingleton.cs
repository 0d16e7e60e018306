using UnityEngine;

/// <summary>
/// The one instance of a scene script, set when it wakes.
/// </summary>
public class CustomUnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    public static bool hasInstance => Instance != null;

    void Awake()
    {
        Instance = this as T;
        CustomAwake();
    }

    protected virtual void CustomAwake()
    {
    }
}

/// <summary>
/// A manager that outlives screen changes.
/// </summary>
public class CustomUnitySingletonPersistent<T> : CustomUnitySingleton<T> where T : MonoBehaviour
{
}

/// <summary>
/// A service that is not in the scene, made on first use.
/// </summary>
public class PersistentLocalSingleton<T> where T : class, new()
{
    static T instance;

    public static T Instance => instance ??= new T();
}
