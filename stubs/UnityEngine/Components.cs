// Stand-in for Unity's engine components the game touches: Canvas, CanvasGroup, Camera, Animator,
// ParticleSystem, Renderer and AudioSource. They keep their settings; nothing is drawn or heard.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        private static Camera mainCamera;

        /// <summary>The scene's "Main Camera", a blank placeholder made on first use.</summary>
        public static Camera main
        {
            get
            {
                if (mainCamera == null) mainCamera = UnityStandIn.Placeholders.Make<Camera>("Main Camera");
                return mainCamera;
            }
        }

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        /// <summary>Writes "audio play CLIP" to the log, so music and sounds show there.</summary>
        public void Play() => Debug.Log("audio play " + clip?.name);

        public void Stop() { }
    }
}
