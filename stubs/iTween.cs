// Small replacement for the iTween library: ScaleTo alone, easing localScale frame by frame.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        (tween.from, tween.to, tween.duration, tween.elapsed) = (target.transform.localScale, scale, time, 0);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.localScale = Vector3.Lerp(from, to, Mathf.SmoothStep(0, 1, elapsed / duration));
    }
}
