// Builds the plain objects the scenes are made of: objects, texts, images, buttons, audio clips and prefabs.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    /// <summary>
    /// The parent is set with worldPositionStays false, so the new object keeps its local values
    /// under the parent. It is deactivated only after it has been parented.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        return Place(new GameObject(name), parent, active);
    }

    /// <summary>
    /// UI objects get a RectTransform, which the scene builders' Size casts transform to.
    /// </summary>
    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        return Place(new GameObject(name, typeof(RectTransform)), parent, active);
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        // Texts are always created active, under the given parent.
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Image>();
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Image image = Img(name, parent);
        Button button = image.gameObject.AddComponent<Button>();
        // The button's own Image is its target graphic. A null onClick gives a button with no
        // listener.
        button.targetGraphic = image;
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // The clip is mono at 44100 Hz and not streamed, and the sample count is truncated. For
        // example, 2 s gives 88200 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioSource Audio(GameObject go, string clipName, float seconds)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip(clipName, seconds);
        return source;
    }

    // The music player every scene holds, as the scenes do in the engine: the first one kept across
    // scenes, a later copy destroying itself in Awake.
    public static MusicBackground Music()
    {
        GameObject music = Obj("MusicBackground");
        MusicBackground background = music.AddComponent<MusicBackground>();
        // Only startMusic gets an AudioSource on this object. The other three are bare clips.
        background.startMusic = Audio(music, "startMusic", 3f).clip;
        background.fansSound = Clip("fansSound", 30f);
        background.buttonClicked = Clip("buttonClicked", 0.2f);
        background.flashCollected = Clip("flashCollected", 0.5f);
        return background;
    }

    public static GameObject Prefab(GameObject root)
    {
        // The same object comes back, now marked by Engine as a prefab.
        Engine.MakePrefab(root);
        return root;
    }

    private static GameObject Place(GameObject go, Transform parent, bool active)
    {
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }
}
