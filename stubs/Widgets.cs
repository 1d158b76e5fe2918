// Stand-ins for the UI and sprite plugins, which can't be had here: 2D Toolkit (tk2dSprite,
// tk2dSpriteAnimator, tk2dTextMesh, tk2dButton), NGUI (UILabel, UISprite) and Easy Touch
// Controls (ETCButton). They keep what the scripts set, for the example to show.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public int SortingOrder;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string ClipName;
    public void Play(string name) { ClipName = name; }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
    public int SortingOrder;
}

public class tk2dButton : MonoBehaviour { }

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

/// <summary>A touch button: onDown when touched, onPressed each frame while held, onUp when let go.</summary>
public class ETCButton : MonoBehaviour
{
    public class ButtonEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action listener) { listeners.Add(listener); }
        public void Invoke() { foreach (Action listener in listeners.ToArray()) listener(); }
    }

    public ButtonEvent onDown = new ButtonEvent(), onUp = new ButtonEvent(), onPressed = new ButtonEvent();
    bool pressed;

    public void Touch() { pressed = true; onDown.Invoke(); }
    public void Release() { pressed = false; onUp.Invoke(); }

    void Update()
    {
        if (pressed) onPressed.Invoke();
    }
}
