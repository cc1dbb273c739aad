using UnityEngine;

public class SC_Rotator : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
        // fixedDeltaTime ignores timeScale, so it keeps turning each frame, even while paused.
        transform.Rotate(Vector3.forward*Time.fixedDeltaTime*130);
    }
}
