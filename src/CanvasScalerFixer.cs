using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// This class handles the fixes the aspect ratio of the screen by changing the UI Reference Resolution On Run
/// </summary>
public class CanvasScalerFixer : MonoBehaviour {

    public Vector2 r4a3;
    public Vector2 r16a9;
    public Vector2 rMore16a9;


	void Start () {

        CanvasScaler scaler = GetComponent<CanvasScaler>();
        float aspect = Camera.main.aspect;
        // Below 1.4 covers 4:3 (1.33), and up to 1.8 covers 16:9 (1.78).
        if(aspect < 1.4f)
        {
            scaler.referenceResolution = r4a3;
        }
        else
        {
            if(aspect <= 1.8f)
            {
                scaler.referenceResolution = r16a9;
            }else
            {
                // Wider screens switch only when both components of rMore16a9 are non-zero.
                // Otherwise the scaler keeps its own reference resolution.
                if(aspect > 1.8f && rMore16a9.x != 0 && rMore16a9.y != 0)
                {
                    scaler.referenceResolution = rMore16a9;
                }
            }
        }
	}
	
	
}
