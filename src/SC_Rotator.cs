using UnityEngine;

public class SC_Rotator : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
        // unscaledDeltaTime ignores timeScale, so it keeps turning 130 degrees a second, even while paused.
        transform.Rotate(Vector3.forward*Time.unscaledDeltaTime*130);
    }
}
