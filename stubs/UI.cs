// Stand-in for Unity's UI (UnityEngine.UI): Text, Image and Button, with the members that the
// game and the example call. The host clicks a Button through onClick.Invoke, as a touch would.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) { listeners += call; }
            public void Invoke() { listeners?.Invoke(); }
        }
    }
}
