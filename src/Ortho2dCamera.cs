/*
 * Forces the camera to orthographic and, when uniform is on, sizes it so one world unit covers one
 * screen pixel; it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
class Ortho2dCamera :MonoBehaviour
{
 
 
 
       [SerializeField]
       bool autoSetUniform;     
       [SerializeField]
       bool uniform = true; 

       void Awake()
       {
             GetComponent<Camera>().orthographic = true;
             if(uniform)          
                   SetUniform();
       } 
 
       void LateUpdate() 
       {
             if(autoSetUniform && uniform)
                   SetUniform();
       }
 
       void SetUniform()
       {
             // Integer division, so a height of 601 pixels gives a size of 300.
             var halfHeight = GetComponent<Camera>().pixelHeight / 2;
 
 
             if( halfHeight != GetComponent<Camera>().orthographicSize )
                  GetComponent<Camera>().orthographicSize = halfHeight;       
 
       }
 
 
}
