/*
 * Alternates blockColor between 0 and 1 every chgTime seconds if isChgColor is set when Start
 * runs, painting the sprite black for 1 and white for 0.
 */
using UnityEngine;
using System.Collections;

public class CatchBoxConfig : MonoBehaviour
{
    public int blockColor = 0;

    [HideInInspector]
    public bool isChgColor = false;

    [HideInInspector]
    public float chgTime = 0;

    void Start()
    {
        if (!isChgColor)
        {
            return;
        }
        StartCoroutine(BucketChangeColor());
    }

    IEnumerator BucketChangeColor()
    {
        while (true)
        {
            yield return new WaitForSeconds(chgTime);
            // The loop keeps waiting after isChgColor is cleared, and only skips the toggle.
            if (isChgColor)
            {
                blockColor = blockColor > 0 ? 0 : 1;
                gameObject.GetComponent<SpriteRenderer>().color = blockColor > 0 ? new Color(0, 0, 0, 1f) : new Color(1f, 1f, 1f, 1f);
            }
        }
    }
}
