using UnityEngine;

/// <summary>
/// One UI particle of MyParticles. Each time it is shown it starts at its start position, flies
/// off in a random direction and deactivates itself after its life time, so it can be shown again.
/// </summary>
public class CanvasParticles2 : MonoBehaviour
{
    [SerializeField]
    private float speed = 600f;

    [SerializeField]
    private float lifeTime = 0.6f;

    private Vector3 startPosition;
    private Vector3 direction;
    private float timer;

    public void SetStartPosition(Vector3 position)
    {
        startPosition = position;
    }

    void OnEnable()
    {
        transform.position = startPosition;
        direction = Random.insideUnitCircle.normalized;
        timer = 0f;
    }

    void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
        timer += Time.deltaTime;
        if (timer >= lifeTime)
        {
            gameObject.SetActive(false);
        }
    }
}
