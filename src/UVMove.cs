using UnityEngine;

public class UVMove : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;

    public Material mainMaterial;

    Vector2 offset;
	// Use this for initialization
	void Start ()
    {
        offset.x = xSpeed;
        offset.y = ySpeed;	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Offset is applied before advancing, so it starts at one unscaled speed step and grows
        // unbounded.
        mainMaterial.SetTextureOffset("_MainTex",offset);
        offset.x = offset.x + xSpeed * Time.deltaTime;
        offset.y = offset.y + ySpeed * Time.deltaTime;
    }
}
