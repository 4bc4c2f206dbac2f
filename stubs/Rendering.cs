// Stand-in for Unity's renderers, GUI, scene loading and events (UnityEngine, UnityEngine.U2D,
// UnityEngine.SceneManagement, UnityEngine.Events) and Unity's post-processing package
// (UnityEngine.Rendering.PostProcessing). Nothing is drawn: renderers and settings keep their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public static class GUILayout
    {
        public static string TextArea(string text)
        {
            // Prints the text and returns it unchanged, while Unity draws an editable text area
            // and returns the text as the user has edited it.
            Console.WriteLine(text);
            return text;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteShapeController : MonoBehaviour
    {
        public void RefreshSpriteShape() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scenes are not written: the current one ends at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("Loaded scene " + sceneName);
            Host.LoadedScene = sceneName;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }

    public class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.OfType<T>().FirstOrDefault();
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public ParameterOverride<bool> enabled = new ParameterOverride<bool>();
    }

    public class ChromaticAberration : PostProcessEffectSettings
    {
        public ParameterOverride<float> intensity = new ParameterOverride<float>();
    }

    public class ParameterOverride<T>
    {
        public T value;

        public void Override(T x) => value = x;
    }
}
