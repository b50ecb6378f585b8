using UnityEngine;

/// <summary>
/// Asset holding an icon, a title and a list of sections with heading, text, link text and URL.
/// </summary>
public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;
    public Section[] sections;
    public bool loadedLayout;

    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
