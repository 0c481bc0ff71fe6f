using System;
[System.Serializable]
public class ScaleSample : UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
        float scaleToApply = 0;
        UnityEngine.Vector3 newScale = ((UnityEngine.Component)this).gameObject.transform.localScale;
        (newScale.x) = scaleToApply;
        ((UnityEngine.Component)this).gameObject.transform.localScale = newScale;
        
        iTween.Defaults.time = 10;
        // With x set to 0 just before, ScaleAdd grows x by 1 over the 10-second default time.
        iTween.ScaleAdd(((UnityEngine.Component)this).gameObject, iTween.Hash(new object[] {"x", 1, "easeType", "easeInQuad"}));
        
        iTween.ColorTo(((UnityEngine.Component)this).gameObject, UnityEngine.Color.blue, 10f);
    }
    
    public virtual void Update()
    {
        // Once x reaches full size, every iTween animation is stopped, including the colour
        // change.
        if ((((UnityEngine.Component)this).transform.localScale.x >= 1))
        {
            UnityEngine.Debug.Log("Gained Control");
            iTween.Stop();
        }
    }
}
