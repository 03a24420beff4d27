// Stand-in for 2D Toolkit (tk2d): sprites from a collection of named, sized definitions, the sprite
// animator, tk2dButton, tk2dUIItem and tk2dUIScrollableArea.
using System.Linq;
using Stubs;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
    /// <summary>Width and height in world units.</summary>
    public Vector2 size;
}

public class tk2dSpriteCollectionData : Object
{
    public tk2dSpriteDefinition[] spriteDefinitions;
}

public class tk2dBaseSprite : MonoBehaviour, IDrawn
{
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return Collection.spriteDefinitions[spriteId]; }
    }

    /// <summary>The sorting order of the renderer beside it.</summary>
    public int SortingOrder
    {
        get { return GetComponent<Renderer>().sortingOrder; }
        set { GetComponent<Renderer>().sortingOrder = value; }
    }

    Vector3 IDrawn.drawnSize
    {
        get { return Vector3.Scale(CurrentSprite.size, scale); }
    }

    public void SetSprite(string spriteName)
    {
        int id = System.Array.FindIndex(Collection.spriteDefinitions, d => d.name == spriteName);
        if (id < 0)
        {
            Engine.Print("SetSprite - Sprite not found in collection: " + spriteName);
            return;
        }
        spriteId = id;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimationClip
{
    public string name;
    /// <summary>The sprite names, one a frame.</summary>
    public string[] frames;
}

public class tk2dSpriteAnimation : Object
{
    public tk2dSpriteAnimationClip[] clips;
}

/// <summary>Shows the clip's frame on the sprite beside it; it does not step through frames.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public int DefaultClipId;
    public tk2dSpriteAnimationClip CurrentClip;
    public bool Playing;

    public void Play()
    {
        Show(Library.clips[DefaultClipId], 0);
    }

    public void PlayFromFrame(string name, int frame)
    {
        Show(Library.clips.First(c => c.name == name), frame);
    }

    public void Stop()
    {
        Playing = false;
    }

    void Show(tk2dSpriteAnimationClip clip, int frame)
    {
        CurrentClip = clip;
        Playing = true;
        GetComponent<tk2dSprite>()?.SetSprite(clip.frames[frame % clip.frames.Length]);
        Engine.Print("animation: " + clip.name);
    }
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public event ButtonHandlerDelegate ButtonPressedEvent;

    /// <summary>A press by the player's pointer.</summary>
    public void Press()
    {
        ButtonPressedEvent?.Invoke(this);
    }
}

/// <summary>Sends its message, with itself, to its target when pressed, released or clicked.</summary>
public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public bool IsPressed;

    public void Down()
    {
        IsPressed = true;
        Send(SendMessageOnDownMethodName);
    }

    public void Up()
    {
        IsPressed = false;
        Send(SendMessageOnUpMethodName);
    }

    public void Click()
    {
        Down();
        Up();
        Send(SendMessageOnClickMethodName);
    }

    void Send(string method)
    {
        if (sendMessageTarget != null && method != "")
        {
            sendMessageTarget.SendMessage(method, this);
        }
    }
}

/// <summary>While its background item is held, the content follows the pointer sideways.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    public tk2dUIItem backgroundUIItem;
    bool dragging;
    float lastX;

    void Update()
    {
        float x = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
        if (dragging && backgroundUIItem.IsPressed)
        {
            contentContainer.transform.localPosition += new Vector3(x - lastX, 0f, 0f);
        }
        dragging = backgroundUIItem.IsPressed;
        lastX = x;
    }
}
