using UnityEngine;

public class SC_Bottom : MonoBehaviour {
    [SerializeField]
    private SC_SpriteSpawner spawner;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Every collider leaving this trigger spawns one tile, whatever object it is.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other) {
        spawner.SpawnTile();
    }
}
