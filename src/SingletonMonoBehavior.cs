/*
 * Provides one shared instance per component type. The first read of Instance searches the scene
 * for a T, caches it and runs its one-time Init, or logs an error if none exists. InitIfNeeded
 * makes Init run at most once, however it is reached.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviourWithInit where T : MonoBehaviourWithInit
{
    static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    Debug.LogError(typeof(T) + " is nothing");
                }
                else
                {
                    _instance.InitIfNeeded();
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Sealed so subclasses cannot drop the duplicate check; their setup goes in Init. A second
    /// copy is reported but left alive.
    /// </summary>
    protected sealed override void Awake()
    {
        if (this == Instance)
        {
            return;
        }

        Debug.LogError(typeof(T) + " is duplicated");
    }
}

public class MonoBehaviourWithInit : MonoBehaviour
{
    bool _isInitialized;

    /// <summary>
    /// Initがまだ呼ばれてなければ呼ぶ
    /// </summary>
    public void InitIfNeeded()
    {
        if (_isInitialized) return;

        Init();
        _isInitialized = true;
    }

    protected virtual void Init()
    {

    }

    protected virtual void Awake()
    {

    }
}
