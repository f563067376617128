// A plain stand-in for the Unity packages and modules that src/ uses; it is not Unity.
namespace UnityEngine.InputSystem
{
    /// <summary>An input action; the host performs or cancels it.</summary>
    public class InputAction
    {
        public event Action<CallbackContext> performed, canceled;

        public void Perform(object value) => performed?.Invoke(new CallbackContext { value = value });
        public void Cancel() => canceled?.Invoke(default);

        /// <summary>A callback's value.</summary>
        public struct CallbackContext
        {
            internal object value;

            public T ReadValue<T>() where T : struct => value is T t ? t : default;
        }
    }

    /// <summary>The gamepad, always connected here.</summary>
    public class Gamepad
    {
        public static Gamepad current { get; } = new();
        public ButtonControl buttonEast { get; } = new();
    }

    /// <summary>A button the host presses for one frame.</summary>
    public class ButtonControl
    {
        int pressedFrame = -1;

        public bool wasPressedThisFrame => pressedFrame == Time.frameCount;
        public void Press() => pressedFrame = Time.frameCount + 1;
    }
}

namespace UnityEngine.UI
{
    /// <summary>A 0-1 slider; a change calls the listeners.</summary>
    public class Slider : Behaviour
    {
        float current;

        public SliderEvent onValueChanged { get; } = new();

        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, 0, 1);
                if (value != current)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>The slider's listeners.</summary>
        public class SliderEvent
        {
            Action<float> listeners;

            public void AddListener(Action<float> call) => listeners += call;
            internal void Invoke(float value) => listeners?.Invoke(value);
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer's exposed parameters.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Video
{
    /// <summary>Plays a clip of a set length; a MonoBehaviour so that frames run it.</summary>
    public class VideoPlayer : MonoBehaviour
    {
        public double length, time;
        bool playing;

        public event Action<VideoPlayer> loopPointReached;

        public void Play() => playing = true;

        void Update()
        {
            if (playing && (time += Time.deltaTime) >= length)
            {
                playing = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>A scene, known by its name.</summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loading prints the scene and activates it.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine($"scene {sceneName}");
            active = new Scene { name = sceneName };
        }

        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Data of a UI event.</summary>
    public class BaseEventData
    {
    }

    /// <summary>A UI element that reacts to being selected.</summary>
    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
