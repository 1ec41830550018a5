// Stand-in for the iTween tweening library's MoveTo: the object moves in a straight line to the
// position over the given seconds, frame by frame. A new MoveTo replaces one still running.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        while (target.GetComponent<iTween>() is iTween running) Destroy(running);
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float k = duration > 0 ? System.Math.Min(1, elapsed / duration) : 1;
        transform.position = from + (to - from) * k;
        if (k >= 1) Destroy(this);
    }
}
