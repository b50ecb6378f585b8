/*
 * Cycles a UI Image through a sprite array, showing the next sprite each time accumulated time
 * reaches 1/fps seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GifPlayer : MonoBehaviour
{
    public Sprite[] frames;
    public float fps = 10f;
    private Image image;
    private int index;
    private float timer;

    void Start()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= (1f / fps))
        {
            timer = 0f;
            // Modulo wraps the index, so with 4 frames index 3 goes back to 0.
            index = (index + 1) % frames.Length;
            image.sprite = frames[index];
        }
    }
}
