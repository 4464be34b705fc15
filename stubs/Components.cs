// Stand-in for Unity's built-in components and assets (sprites, sound, animation, 2D physics):
// only the members that the game and the example call. Art and sound are blank; a sound played
// prints its clip's name.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip.name); }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly AnimationClip[] animationClips = new AnimationClip[0];

        public RuntimeAnimatorController() { }
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }
    }

    /// <summary>
    /// Plays the first clip of its controller from when the controller is set or the object
    /// starts; PlayerLoop calls each event's method on the object's scripts when its time passes.
    /// </summary>
    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        internal bool playing;
        internal double start, played;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; playing = false; }
        }

        /// <summary>State changes only show on screen, so a trigger changes nothing here.</summary>
        public void SetTrigger(int id) { }

        public static int StringToHash(string name) { return name.GetHashCode(); }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>Marks an object that takes part in trigger contacts.</summary>
    public class Rigidbody2D : Component { }
}
