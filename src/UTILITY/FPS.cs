/*
 * Shows the frame rate, rounded up, on a Text, using frame time smoothed with 10 percent weight
 * per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    [SerializeField]
    private Text line;

    private float deltaTime;

    private void Update()
    {
        this.deltaTime += (Time.unscaledDeltaTime - this.deltaTime) * 0.1f;
        float fps = 1.0f / this.deltaTime;
        this.line.text = Mathf.Ceil(fps).ToString();
    }
}
