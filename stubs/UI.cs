// Stand-in for the Unity engine's UI module: only the members that the game's scripts, the example
// and the tests call.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
