using UnityEngine;

/// <summary>
/// Game-over panel; Start and Update are empty, so nothing runs.
/// </summary>
public class PopupLose : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
