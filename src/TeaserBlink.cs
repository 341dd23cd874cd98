/*
 * Blinks a yellow TextMesh by flipping its alpha between 0 and 1 every half second; alpha starts
 * at 0, so the text first appears after 0.5 s.
 */
using UnityEngine;

public class TeaserBlink : MonoBehaviour
{
    public TextMesh textMesh;
    float timer = 0f;
    float alpha;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= 0.5f)
        {
            if (alpha == 1)
            {
                alpha = 0;
            }
            else if (alpha == 0)
            {
                alpha = 1;
            }

            textMesh.color = new Color(1f, 1f, 0f, alpha);
            timer = 0;
        }
    }
}
