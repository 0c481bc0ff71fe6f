/*
 * Collapses the object's x scale to zero, then uses iTween to grow it back by 1 and tint it blue
 * over ten seconds. Update stops all tweens once the x scale reaches 1.
 */
using UnityEngine;
[System.Serializable]
public class ScaleSample : MonoBehaviour
{
    public virtual void Start()
    {
        float scaleToApply = 0;
        Vector3 newScale = transform.localScale;
        newScale.x = scaleToApply;
        transform.localScale = newScale;
        
        // ScaleAdd relies on this global default duration, since its hash gives no time.
        iTween.Defaults.time = 10;
        iTween.ScaleAdd(gameObject, iTween.Hash("x", 1, "easeType", "easeInQuad"));
        
        iTween.ColorTo(gameObject, Color.blue, 10f);
    }
    
    public virtual void Update()
    {
        if (transform.localScale.x >= 1)
        {
            Debug.Log("Gained Control");
            iTween.Stop();
        }
    }
}
