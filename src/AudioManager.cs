using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the UI sounds; UI elements reach it through the static Instance.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    [SerializeField] private AudioSource selectSound;

    void Awake()
    {
        Instance = this;
    }

    public void OnSelect(BaseEventData eventData)
    {
        selectSound.Play();
    }
}
