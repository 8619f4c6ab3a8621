/*
 * Rotates the object each frame by vctSpeed Euler degrees per second, in its own local space.
 */
using UnityEngine;  

public class RotateAroundSelf : MonoBehaviour
{     
    [SerializeField]    //该属性特性标记后，在unity端，会显示该属性，可以进行修改，  
    private Vector3 vctSpeed;  
  
    void Update () 
	{
        transform.Rotate(vctSpeed * Time.deltaTime);
    }
}
