// Stand-in for Unity's built-in components used by the scripts: Camera, Animator, AudioSource,
// AudioClip, TextMesh and Renderer. There is no renderer or sound device here, so each keeps its state
// (what plays, what text shows) for the host to read.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Animator : Behaviour
    {
        public string playing { get; private set; }

        public void Play(string stateName)
        {
            playing = stateName;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class MeshRenderer : Renderer
    {
    }
}
