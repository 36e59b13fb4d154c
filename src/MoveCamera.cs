using UnityEngine;

public class MoveCamera : MonoBehaviour 
{
    //---------------------------------------------
    private const float x_left=15.61681f;  
    private const float y_up=39.65347f;
    private const float x_right= 48.35313f;
    private const float y_down=8.02067f; 

    //---------------------------------------------
    private Transform myTransform;
    // world units the camera moves per pixel of drag
    private float Velosity = 0.01f;

    //---------------------------------------------
    // позиция камеры
    public Vector3 positionCamera;
    // позиция мыши 
    public Vector3 mousePos;

    //---------------------------------------------
    public int Counter; // счетчик, увеличивается на 1 каждый FixedUpdate
    /// <summary>
    /// Counts blocks of 60 physics steps. The real time depends on Time.fixedDeltaTime: at 0.02 s,
    /// one block is 1.2 s.
    /// </summary>
    public int FrameCount; // счетчик, увеличивается на 1 каждые 60 FixedUpdate (60FPS при среднем значении)
    public bool firstTap;

    //---------------------------------------------
    void Awake() 
    {
        myTransform = transform;
    }

    //---------------------------------------------
    // Use this for initialization
    void Start () 
    {
        Counter = 0;
        FrameCount = 0;

        firstTap = true;
    }

    //---------------------------------------------
    void FixedUpdate () 
    {
        Counter++;
        if(Counter == 60)
        {           
            Counter = 0;
            FrameCount++;       
        }           
         
        // если нажали кнопку мыши
        if (Input.GetMouseButton(0))
        {         
            // получаем позицию мыши
            Vector3 screenpos = Input.mousePosition;
            screenpos = new Vector3(screenpos.x, screenpos.y, screenpos.z);

            // если это не первое нажатие
            if (firstTap == false)
            {
                // разность между позицией мыши и позицией нажатия
                Vector3 difference = screenpos - mousePos;
                
                // Вычисляем величину смещения
                // The camera moves with the drag: a difference of (30,40) moves it (0.3,0.4).
                // The camera z is reset to 0.
                float dx = difference.x * Velosity;
                float dy = difference.y * Velosity;

                // Перемещаем камеру
                myTransform.position = new Vector3(transform.position.x + dx, transform.position.y + dy, 0);
            }
            else
            {
                // The first held step only records the position, so a stale mousePos cannot cause
                // a jump.
                firstTap = false;
            }
            mousePos = screenpos;
        }

        // если нажали кнопку мыши первый раз
        if (Input.GetMouseButtonDown(0))
        {
            firstTap = false;
        }

        // если оторвали кнопку мыши
        if (!Input.GetMouseButton(0))
        {
            // Releasing the button makes the next press start from fresh, even when the release
            // fell on a frame with no physics step.
            firstTap = true;
        }
    }

    //---------------------------------------------
    void Update()
    {
    }
}
