// Stand-in for the Unity engine's UI (not Unity itself): a text on screen.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
