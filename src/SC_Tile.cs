/*
 * A tile that rises each frame by the spawner's runtimeSpeed, so Initialize must set spawner
 * before Update runs. Clicking an isEdable tile, or letting any other tile pass y = 2.3, calls
 * Pause and ends the run. Clicking a tile that is not isEdable scores a point, and an isEdable
 * tile that reaches the top is removed without any effect.
 */
using UnityEngine;

public class SC_Tile : MonoBehaviour
{
    public bool isEdable;
    public SC_SpriteSpawner spawner;

    private float newPos;
    private bool isAlive = true;

    void Start()
    {
    }
    public void Initialize(SC_SpriteSpawner SPAWNER) {
        spawner = SPAWNER;
    }
    void OnMouseDown() {
        isAlive = false;
        if (isEdable && !spawner.isPaused)
        {
            spawner.Pause();
        }
        else if (!spawner.isPaused)
        {
            spawner.AddPoint();
            Destroy(gameObject);
        }
    }
    void Update()
    {
        newPos = transform.position.y + spawner.runtimeSpeed*Time.deltaTime;
        transform.position = new Vector3(transform.position.x, newPos, 0);
        if (newPos > 2.3f && isAlive && !spawner.isPaused) {
            isAlive = false;
            if (isEdable)
            {
                Destroy(gameObject);
            }
            else
            {
                spawner.Pause();
            }
        }

    }
    public void Kill() {
        Destroy(gameObject);
    }
}
