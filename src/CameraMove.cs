using UnityEngine;

/// <summary>
/// Keeps a target cell near the character and glides the camera toward X * 10, Y * 10.
/// </summary>
public class CameraMove : MonoBehaviour
{
    public Game Game;
    public GameObject Camera;
    /// <summary>
    /// Камера находится на координатах X
    /// </summary>
    public int X { get; set; }
    /// <summary>
    /// Камера находится на координатах Y
    /// </summary>
    public int Y { get; set; }

    /// <summary>
    /// Множитель скорости перемещения камеры, чтоб он был побольше, а то она ползёт как улитка
    /// </summary>
    private float _speedMultiplier = 20f;

    //Функция проверки координат персонажа относительно того, что видит камера
    public void CamUpdatePos()
    {
        if (X + 4 < Game.Character.x)
        {
            X++;
        }
        else if (X - 4 > Game.Character.x)
        {
            X--;
        }
        else if (Y - 1 > Game.Character.y)
        {
            Y--;
        }
        else if (Y + 1 < Game.Character.y)
        {
            Y++;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //Функция движения для камеры
    void FixedUpdate()
    {
        float camX = X * 10 - Camera.transform.localPosition.x;
        float camY = Y * 10 - Camera.transform.localPosition.y;

        if (camX > 0)
        {
            if (camX <= 10 * Time.fixedDeltaTime * _speedMultiplier)
                Camera.transform.Translate(new Vector3(camX, 0));
            else
                Camera.transform.Translate(new Vector3(10, 0) * Time.fixedDeltaTime * _speedMultiplier);
        }
        else if (camX < 0)
        {
            if (camX >= -10 * Time.fixedDeltaTime * _speedMultiplier)
                Camera.transform.Translate(new Vector3(camX, 0));
            else
                Camera.transform.Translate(new Vector3(-10, 0) * Time.fixedDeltaTime * _speedMultiplier);
        }
        else if (camY < 0)
        {
            if (camY >= -10 * Time.fixedDeltaTime * _speedMultiplier)
                Camera.transform.Translate(new Vector3(0, camY));
            else
                Camera.transform.Translate(new Vector3(0, -10) * Time.fixedDeltaTime * _speedMultiplier);
        }
        else if (camY > 0)
        {
            if (camY <= 10 * Time.fixedDeltaTime * _speedMultiplier)
                Camera.transform.Translate(new Vector3(0, camY));
            else
                Camera.transform.Translate(new Vector3(0, 10) * Time.fixedDeltaTime * _speedMultiplier);
        }
    }
}
