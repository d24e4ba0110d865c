/*
 * Draws a predicted flight path for InitialVelocity with a LineRenderer, stepping Euler
 * integration under the parent Rigidbody2D's gravity scale. A zero velocity clears the line.
 */
using UnityEngine;

public class RenderPath : MonoBehaviour {

    private LineRenderer _lineRenderer;
    public Vector2 InitialVelocity = Vector2.zero;
    public float TimeResolution = 0.02f;
    public float MaxTime = 10f;

    void Start () {
        _lineRenderer = GetComponent<LineRenderer>();
    }

    void Update() {
        if (InitialVelocity == Vector2.zero)
        {
            _lineRenderer.positionCount = 0;
            return;
        }

        Vector2 velocity = InitialVelocity;
        _lineRenderer.positionCount = (int)(MaxTime / TimeResolution);
        int counter = 0;

        Vector2 position = transform.position;

        // Room for every step; the count is trimmed to the points set after the loop.
        _lineRenderer.positionCount = (int)Mathf.Ceil(MaxTime / TimeResolution) + 1;

        for (float t = 0; t < MaxTime; t += TimeResolution)
        {
            _lineRenderer.SetPosition(counter, position);

            // Position moves before velocity changes: with velocity (0,5), gravity scale 1 and a
            // 0.02 step, the first step rises 0.1 and the vertical speed then drops by 0.1962.
            position += velocity * TimeResolution;
            velocity += GetComponentInParent<Rigidbody2D>().gravityScale * Physics2D.gravity * TimeResolution;

            counter++;
        }
        _lineRenderer.positionCount = counter;
    }
}
