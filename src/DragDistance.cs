using UnityEngine;
using UnityEngine.EventSystems;

public class DragDistance : MonoBehaviour {
    [SerializeField]
    private float dragThresholdCM = 0.4f;   // 0.4 cm

    // Start is called before the first frame update
    void Start() {
        // At 160 dpi, 0.4 cm gives 25 pixels; the int cast truncates 25.19.
        var evsys = GetComponent<EventSystem>();
        // dots per centimeter = dpi / 2.54
        evsys.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / 2.54f);
    }
}
